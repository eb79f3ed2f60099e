using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.CloudStorage.Common.FileSystem.CloudFileName;
using QuameFen.Shared.CloudStorage.Droid.FileSystem;
using QuameFen.Shared.Core.Database.ImageCommon;
using QuameFen.Shared.Core.Extensions.ImageCommon;
using QuameFen.Shared.Core.Models.ImageCommon;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures
{
    public class RangerViolationPicturePagerFragment : Shared.Droid.UI.Common.Pictures.RangerPicturePagerFragment
    {
    }
}
