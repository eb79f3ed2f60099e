/*
 * Hosts the violation summary screen. UfInitializeScreen sets the content view to the summary
 * layout, and the constructor and the populate, pause and cleanup hooks only write trace entries.
 * Orientation and ScreenSize changes are handled in place, so rotation does not recreate the
 * activity.
 */
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Views;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using Android.Widget;
using BririDex.Shared.Core.Utilities;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationSummary
{
    [Activity(Label = "@string/ranger_pp_violation_violation_summary_label", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class RangerViolationSummaryActivity : BaseFragmentActivity
    {
        public RangerViolationSummaryActivity()
        {
            Logger.Trace("[RangerViolationSummaryActivity:RangerViolationSummaryActivity]");
        }

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationSummaryActivity:UfInitializeScreen]");
            SetContentView(Resource.Layout.ranger_pp_violationdetail_violationsummary_activity);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerViolationSummaryActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerViolationSummaryActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerViolationSummaryActivity:UfCleanupScreen]");
        }
    }
}
