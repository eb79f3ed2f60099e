/*
 * Empty subclass: everything comes from RangerPicturePagerFragment, under a type of its own.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures
{
    public class RangerViolationPicturePagerFragment : Shared.Droid.UI.Common.Pictures.RangerPicturePagerFragment
    {
    }
}
