/*
 * Hosts a screen that only inflates the violation type layout during initialization, while its
 * populate, pause and cleanup hooks write trace entries and do nothing else.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views.InputMethods;
using Android.OS;
using QuameFen.Shared.Droid.UI.PrivateProperty.Common;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.ViolationTypes
{
    public class RangerViolationTypeListActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationTypeListActivity:UfInitializeScreen]");
            // SetContentView runs in UfInitializeScreen, so the layout exists before the populate
            // hook is invoked.
            SetContentView(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_violationtype_activity);

        }

        /// <summary>
        /// No await is used, so the returned task is already complete when the method returns.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerViolationTypeListActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerViolationTypeListActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerViolationTypeListActivity:UfCleanupScreen]");
        }
    }
}
