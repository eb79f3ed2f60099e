/*
 * Holds two activities for the violation screens: one for the violation list and one for adding a
 * violation. Each sets its layout in UfInitializeScreen, and its populate, pause and cleanup hooks
 * only write traces. The add activity is registered through its Activity attribute and, before
 * setting its layout, puts "Add " in front of the singular violation label in the action bar
 * title.
 */
using System;
using System.Text;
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
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations
{
    public class RangerViolationListActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationListActivity:UfInitializeScreen]");
            // The list activity's only work is setting its layout; everything else in it is
            // tracing.
            SetContentView(Resource.Layout.ranger_pp_lotdetail_violations_list_activity);
        }

        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerViolationListActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerViolationListActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerViolationListActivity:UfCleanupScreen]");
        }

    }


    /// <summary>
    /// Because orientation and screen-size changes are declared here, rotation does not recreate
    /// the activity. AdjustResize shrinks the window when the soft keyboard opens, so the content
    /// is resized to fit above the keyboard.
    /// </summary>
    [Activity(Label = "@string/ranger_pp_violation_violation_label_singular", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize, WindowSoftInputMode = Android.Views.SoftInput.AdjustResize)]
    public class RangerViolationAddActivity : BririDex.Shared.Droid.UI.BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerViolationAddActivity:UfInitializeScreen]");

            // Add 'Add' to the front of the Activity Label Title
            ActionBar.Title = "Add " + Resources.GetString(Resource.String.ranger_pp_violation_violation_label_singular);

            // The layout is set after the title; the two steps do not depend on each other's
            // result.
            SetContentView(Resource.Layout.ranger_pp_lotdetail_violations_add_activity);
        }

        public async override Task UfPopulateScreen()
        {
            Logger.Trace("[RangerViolationAddActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerViolationAddActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerViolationAddActivity:UfCleanupScreen]");
        }
    }
}
