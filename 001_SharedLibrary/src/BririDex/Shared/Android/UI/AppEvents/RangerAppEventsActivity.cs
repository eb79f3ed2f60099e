/*
 * Hosts the app events list screen: it sets the action bar title from the app-name string resource
 * and loads the list layout. The populate, pause and cleanup hooks only write trace entries.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.AppEvents
{
	/// <summary>
	/// Declaring orientation and screen-size changes means Android does not recreate the activity
	/// when the device rotates, so the loaded layout stays as is.
	/// </summary>
	[Activity(Label = "@string/ranger_general_app_name", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
	public class RangerAppEventsActivity : BaseFragmentActivity
	{
		public override void UfInitializeScreen (Bundle oBundle)
		{
			Logger.Trace("[RangerAppEventsActivity:UfInitializeScreen]");
			ActionBar.Title = Resources.GetString(Resource.String.ranger_general_app_name);
			SetContentView(Resource.Layout.ranger_appevents_list_activity);
		}

		public override async Task UfPopulateScreen ()
		{
			Logger.Trace("[RangerAppEventsActivity:UfPopulateScreen]");
		}

		public override void UfPauseScreen ()
		{
			Logger.Trace("[RangerAppEventsActivity:UfPauseScreen]");
		}

		public override void UfCleanupScreen ()
		{
			Logger.Trace("[RangerAppEventsActivity:UfCleanupScreen]");
		}
	}

}
