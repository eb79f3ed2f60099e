/*
 * Sets the lot summary layout as this activity's content when the base activity calls
 * UfInitializeScreen. The other lifecycle hooks (populate, pause, cleanup) only write a trace
 * line, so this activity keeps no state and loads no data itself.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.LotSummary
{
    public class RangerLotSummaryActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        public RangerLotSummaryActivity()
            : base()
        {
            Logger.Trace("[RangerLotSummaryActivity:RangerLotSummaryActivity]");
        }

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerLotSummaryActivity:UfInitializeScreen]");

            // This is the only hook that changes the screen; until it runs, the activity has no
            // content view.
            SetContentView(Resource.Layout.ranger_pp_lotdetail_lotsummary_activity);
        }

        /// <summary>
        /// Marked async but awaits nothing, so the task it returns is already complete once the
        /// trace is written.
        /// </summary>
        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerLotSummaryActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerLotSummaryActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerLotSummaryActivity:UfCleanupScreen]");
        }

    }
}
