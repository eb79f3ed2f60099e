/*
 * Hosts the login screen. Initialisation sets the action bar title, records its own type as the
 * home activity, and marks the application's root activity as initialised when the application is
 * a BaseApplication. It then sets the login layout. The other lifecycle hooks only trace, and
 * single-task launch mode keeps one instance of this activity in its task.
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

using TinyIoC;

using QuameFen.Shared.Droid.UI.Main;

namespace QuameFen.Shared.Droid.UI.Login
{
    [Activity(Label = "RangerDVIR", Icon = "@drawable/nostra_launcher", Theme = "@style/AppTheme", ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleTask)]
    public class RangerLoginActivity : BaseFragmentActivity
    {

        #region Screen Change Handlers


        public override void UfInitializeScreen(Bundle oBundle)
        {

            Logger.Trace("[LoginActivity:UfInitializeScreen]");

            ActionBar.Title = Resources.GetString(global::Shared.Droid.Resource.String.ranger_login_activity_title);

            HomeActivity = GetType();

            // The type check guards the cast, so a host application of any other type skips the
            // flag instead of throwing.
            if (Application is BaseApplication)
            {
                ((BaseApplication)Application).IsRootActivityInitialized = true;
            }


            SetContentView(global::Shared.Droid.Resource.Layout.ranger_login_activity);
            
        }

        public override async Task UfPopulateScreen()
        {

            Logger.Trace("[RangerLoginActivity:UfPopulateScreen]");

            
        }

        public override void UfPauseScreen()
        {

            Logger.Trace("[RangerLoginActivity:UfPauseScreen]");

        }

        public override void UfCleanupScreen()
        {

            Logger.Trace("[RangerLoginActivity:UfCleanupScreen]");
        }

        #endregion
        // --------------------------------------------------------------------------------------------


    }
}
