/*
 * Hosts the tow status screen of a violation's detail. UfInitializeScreen only sets the activity's
 * layout, and the other screen hooks only write trace lines, so any data shown comes from whatever
 * that layout holds. Declaring orientation and screen size changes keeps Android from recreating
 * the activity on rotation.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using BririDex.Shared.Core.Utilities;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.TowStatus
{
	/// <summary>
	/// AdjustResize shrinks the window when the soft keyboard opens, so content above the keyboard
	/// stays reachable.
	/// </summary>
	[Activity(Label = "@string/ranger_pp_violation_tow_status_label", WindowSoftInputMode = Android.Views.SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
	public class RangerViolationTowStatusActivity : BaseFragmentActivity
	{
		public RangerViolationTowStatusActivity() : base()
		{
			Logger.Trace("[RangerViolationTowStatusActivity:RangerViolationTowStatusActivity]");
		}

		#region BaseActivity Overrides

		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerViolationTowStatusActivity:UfInitializeScreen]");
			SetContentView(Resource.Layout.ranger_pp_violationdetail_towstatus_activity);
		}

		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[RangerViolationTowStatusActivity:UfPopulateScreen]");
			// There is nothing to load here; the zero delay completes at once and gives the async
			// override an await.
			await Task.Delay(0);
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerViolationTowStatusActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerViolationTowStatusActivity:UfCleanupScreen]");
		}

		#endregion
	}
}
