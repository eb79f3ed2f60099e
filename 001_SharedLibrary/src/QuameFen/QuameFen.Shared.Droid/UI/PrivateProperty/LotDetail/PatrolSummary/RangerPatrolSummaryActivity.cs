/*
 * Sets the patrol summary layout as this activity's content when the base activity calls
 * UfInitializeScreen. The populate, pause and cleanup hooks only write trace lines, so the
 * activity keeps no state and reads no patrol data itself.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolSummary
{
    public class RangerPatrolSummaryActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        public RangerPatrolSummaryActivity()
            : base()
        {
            Logger.Trace("[RangerPatrolSummaryActivity:RangerPatrolSummaryActivity]");
        }

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPatrolSummaryActivity:UfInitializeScreen]");

            // This is the only hook that gives the activity a content view; the hooks that follow
            // have nothing else to set up.
            SetContentView(Resource.Layout.ranger_pp_lotdetail_patrolsummary_activity);
        }

        /// <summary>
        /// Marked async but awaits nothing, so the task it returns is already complete after the
        /// trace.
        /// </summary>
        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPatrolSummaryActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPatrolSummaryActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPatrolSummaryActivity:UfCleanupScreen]");
        }

    }
}
