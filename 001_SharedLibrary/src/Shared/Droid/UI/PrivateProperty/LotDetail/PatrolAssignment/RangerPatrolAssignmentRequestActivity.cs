/*
 * Screen opened by the assign button of RangerPatrolAssignmentFragment. Its setup only sets the
 * request layout as the content view, and its populate, pause and cleanup hooks do nothing beyond
 * tracing.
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
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations;
using Shared.Droid;
using System.Threading.Tasks;

using GeoCoordinatePortable;


namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolAssignment
{
	/// <summary>
	/// AdjustResize resizes the window when the soft keyboard opens, and listing Orientation and
	/// ScreenSize in ConfigurationChanges stops Android from recreating the activity on rotation,
	/// so its state survives a turn of the device.
	/// </summary>
	[Activity(Label = "@string/ranger_pp_lotdetail_patrolassignment_request_activity_title", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]			
	public class RangerPatrolAssignmentRequestActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerPatrolAssignmentRequestActivity:UfInitializeScreen]");
			// The whole screen comes from this layout; no views are looked up or filled in by the
			// activity itself.
			SetContentView(Resource.Layout.ranger_pp_lotdetail_patrolassignment_request_activity);
		}


		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[RangerPatrolAssignmentRequestActivity:UfPopulateScreen]");

			// Nothing to populate at the moment
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerPatrolAssignmentRequestActivity:UfPauseScreen]");
		}


		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerPatrolAssignmentRequestActivity:UfCleanupScreen]");
		}


	}
}
