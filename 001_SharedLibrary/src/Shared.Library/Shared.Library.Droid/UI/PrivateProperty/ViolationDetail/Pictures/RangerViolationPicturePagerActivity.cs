/*
 * Violation picture pager screen. It reads the starting image index from the launching intent,
 * logs it, and sets the violation-detail pager layout; the paging itself comes from
 * RangerPicturePagerActivity.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using Android.Support.V4.App;
using Android.Content;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.Pictures
{
    [Activity(Label = "Pictures", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class RangerViolationPicturePagerActivity : Shared.Droid.UI.Common.Pictures.RangerPicturePagerActivity
    {
        /// <summary>
        /// Key shared with RangerViolationPictureGridFragment.LaunchPagerActivity, which stores the
        /// tapped index under it.
        /// </summary>
        public const string INTENT_EXTRA_IMAGE_INDEX = "IEImageIndex";

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[PicturePagerActivity:UfInitializeScreen]");
            // When the intent carries no index, GetIntExtra falls back to 0, the first image.
            int iIndex = this.Intent.GetIntExtra(INTENT_EXTRA_IMAGE_INDEX, 0);
            Logger.Trace("[PicturePagerActivity:UfInitializeScreen] iIndex=" + iIndex.ToString());

            SetContentView(Resource.Layout.ranger_pp_violationdetail_picturepager_activity);
        }
    }
}
