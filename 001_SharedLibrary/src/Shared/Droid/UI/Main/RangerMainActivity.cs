/*
 * Hosts the main screen reached after login. Initialisation sets the action bar title from the app
 * name resource, records this type as the home activity, and marks the application's root activity
 * as initialised when the application is a BaseApplication. It then sets the main layout; the
 * other lifecycle hooks only trace. Back finishes the activity directly, and single-instance
 * launch mode keeps it alone in its own task.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;

namespace QuameFen.Shared.Droid.UI.Main
{
    [Activity(Label = "RangerDVIR", Icon = "@drawable/nostra_launcher", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleInstance)]
    public class RangerMainActivity : BaseFragmentActivity
    {



        #region OnBackPressed


		public override void OnBackPressed()
		{
		
			// base.OnBackPressed is not called, so Back always closes this screen through Finish.
			Finish();


		}


		#endregion
        // --------------------------------------------------------------------------------------------


        #region Screen Change Handlers


        public override void UfInitializeScreen(Bundle oBundle)
        {

            Logger.Trace("[RangerMainActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(global::Shared.Droid.Resource.String.ranger_general_app_name);

            HomeActivity = GetType();

            // The type check guards the cast, so any other application type skips the flag.
            if (Application is BaseApplication)
            {
                ((BaseApplication)Application).IsRootActivityInitialized = true;
            }


            SetContentView(global::Shared.Droid.Resource.Layout.ranger_main_activity);
            
        }

        public override async Task UfPopulateScreen()
        {

            Logger.Trace("[RangerMainActivity:UfPopulateScreen]");

            

        }

        public override void UfPauseScreen()
        {

            Logger.Trace("[RangerMainActivity:UfPauseScreen]");

        }

        public override void UfCleanupScreen()
        {

            Logger.Trace("[RangerMainActivity:UfCleanupScreen]");
        }

        #endregion
        // --------------------------------------------------------------------------------------------





    }
}
