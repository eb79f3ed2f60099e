/*
 * Hosts the picture pager screen, setting the action bar title and inflating the pager layout
 * during initialization; the remaining lifecycle hooks only trace.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common.Pictures
{
    using Android.App;
    using Android.OS;

    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Droid.UI;

    using System.Threading.Tasks;

    public class RangerPicturePagerActivity : BaseFragmentActivity
    {
        //
        // Constants...
        //

        public const string INTENT_EXTRA_IMAGE_INDEX = "IEImageIndex";

        //
        // Base...
        //

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPicturePagerActivity:UfInitializeScreen]");
            this.ActionBar.Title = this.Resources.GetString(Resource.String.vehicle_picturepager_activity_title);

            // Falls back to 0 when the intent has no such extra; here the value is only logged.
            int iIndex = this.Intent.GetIntExtra(INTENT_EXTRA_IMAGE_INDEX, 0);

            Logger.Trace("[RangerPicturePagerActivity:UfInitializeScreen] iIndex=" + iIndex);

            this.SetContentView(Resource.Layout.ranger_pp_violationdetail_picturepager_activity);
        }

        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPicturePagerActivity:UfCleanupScreen]");
        }
    }
}
