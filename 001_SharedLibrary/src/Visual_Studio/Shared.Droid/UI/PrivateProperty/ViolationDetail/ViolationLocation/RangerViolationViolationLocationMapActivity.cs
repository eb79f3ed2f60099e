/*
 * Hosts the map screen that shows a violation's location. UfInitializeScreen sets the action bar
 * title to the app name from resources and then sets the map layout, and the other screen hooks
 * only write trace lines. Orientation and screen size changes are declared as handled by the
 * activity, so rotation does not recreate it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.Geolocation;

using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationLocation
{
	[Activity(Label = "@string/ranger_pp_violation_location_label", ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
	public class RangerViolationLocationMapActivity : BaseFragmentActivity
	{
		#region BaseActivity Overrides

		public override void UfInitializeScreen(Bundle oBundle)
		{
			Logger.Trace("[RangerViolationLocationMapActivity:UfInitializeScreen]");

			// This is here due bug where orientation change removes the app title
			this.ActionBar.Title = this.Resources.GetString(Resource.String.ranger_general_app_name);

			// Set our view from the "main" layout resource
			SetContentView(Resource.Layout.ranger_pp_violationdetail_violationlocation_map_activity);
		}

		public override async Task UfPopulateScreen()
		{
			Logger.Trace("[RangerViolationLocationMapActivity:UfPopulateScreen]");
			// Nothing is loaded here; the zero delay finishes immediately so the async override
			// has an await.
			await Task.Delay(0);
		}

		public override void UfPauseScreen()
		{
			Logger.Trace("[RangerViolationLocationMapActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen()
		{
			Logger.Trace("[RangerViolationLocationMapActivity:UfCleanupScreen]");
		}

		#endregion
	}
}
