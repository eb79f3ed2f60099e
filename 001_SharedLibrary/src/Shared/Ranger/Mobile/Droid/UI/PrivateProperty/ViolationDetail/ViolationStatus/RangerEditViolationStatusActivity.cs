/*
 * Screen for editing a violation's status: UfInitializeScreen sets the status-edit layout as the
 * activity's content, and the other BaseFragmentActivity hooks only write trace lines.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus
{
    /// <summary>
    /// With AdjustResize, the window resizes when the soft keyboard opens. Listing ScreenSize and
    /// Orientation in ConfigurationChanges keeps Android from recreating the activity on rotation.
    /// </summary>
    [Activity(Label = "@string/ranger_pp_violation_violation_status_label",
        WindowSoftInputMode = SoftInput.AdjustResize,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class RangerEditViolationStatusActivity : BaseFragmentActivity
    {
        #region [Implementation: BaseFragmentActivity]
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerEditViolationStatusActivity:UfInitializeScreen]");
            // All visible content comes from this layout, since no other hook adds views or data.
            this.SetContentView(Resource.Layout.ranger_pp_violationdetail_violationstatus_edit_activity);
        }

        /// <summary>
        /// Marked async but awaits nothing, so it completes at once after tracing.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerEditViolationStatusActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerEditViolationStatusActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerEditViolationStatusActivity:UfCleanupScreen]");
        }
        #endregion
    }
}
