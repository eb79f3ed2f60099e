/*
 * Violation picture grid screen: an activity that takes its grid behaviour from
 * RangerPictureGridActivity and only supplies the violation-detail grid layout.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures
{
    /// <summary>
    /// Orientation and ScreenSize are declared as handled changes, so rotating the device does not
    /// recreate the activity.
    /// </summary>
    [Activity(Label = "Pictures", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class RangerViolationPictureGridActivity : Shared.Droid.UI.Common.Pictures.RangerPictureGridActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationPictureGridActivity:UfInitializeScreen]");
            SetContentView(Resource.Layout.ranger_pp_violationdetail_picturegrid_activity);
        }
    }
}
