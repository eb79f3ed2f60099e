/*
 * Screen showing a violation's status: the constructor and every BaseFragmentActivity hook write
 * trace lines, and UfInitializeScreen sets the violation-status layout as the activity's content.
 * Populate, pause and cleanup add no behaviour of their own.
 */
using System.Threading.Tasks;

using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus
{
    /// <summary>
    /// AdjustResize lets the window shrink when the soft keyboard opens. Handling ScreenSize and
    /// Orientation changes keeps the activity alive across rotation instead of being recreated.
    /// </summary>
    [Activity(Label = "@string/ranger_pp_violation_violation_status_label",
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class RangerViolationStatusActivity : BaseFragmentActivity
    {
        #region [Constructors]
        /// <summary>
        /// Traces creation only; screen setup waits for UfInitializeScreen.
        /// </summary>
        public RangerViolationStatusActivity()
        {
            Logger.Trace("[RangerViolationStatusActivity:RangerViolationStatusActivity]");
        }
        #endregion

        #region [Implementation: BaseFragmentActivity]
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationStatusActivity:UfInitializeScreen]");
            // Sets the read-only status layout, a different resource from the one used by the edit
            // activity.
            this.SetContentView(Resource.Layout.ranger_pp_violationdetail_violationstatus_activity);
        }

        /// <summary>
        /// Marked async but awaits nothing, so the returned task completes right after the trace.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerViolationStatusActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerViolationStatusActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerViolationStatusActivity:UfCleanupScreen]");
        }
        #endregion
    }
}
