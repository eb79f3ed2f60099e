/*
 * Screen for editing a violation summary. UfInitializeScreen only sets the edit layout as the
 * content view, and the populate, pause and cleanup hooks just trace, so any form behavior must
 * come from the layout's contents.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics; 


using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Droid.Integration.Camera;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations;
using Shared.Droid;

using GeoCoordinatePortable;
using BririDex.Shared.Droid.UI.ViewCoordination;
using System.Threading.Tasks;



namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationSummary
{
	/// <summary>
	/// The label comes from the violation summary string resource. AdjustResize shrinks the window
	/// for the soft keyboard, and listing Orientation and ScreenSize in ConfigurationChanges keeps
	/// Android from recreating the activity on rotation.
	/// </summary>
	[Activity(Label = "@string/ranger_pp_violation_violation_summary_label", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class RangerEditViolationSummaryActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerEditViolationSummaryActivity:UfInitializeScreen]");
			SetContentView(Resource.Layout.ranger_pp_violationdetail_violationsummary_edit_activity);
		}


		public override async Task UfPopulateScreen()
		{
			// Nothing is fetched or displayed here, so the activity keeps no data of its own.
			Logger.Trace("[RangerEditViolationSummaryActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerEditViolationSummaryActivity:UfPauseScreen]");
		}


		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerEditViolationSummaryActivity:UfCleanupScreen]");
		}

	}
}
