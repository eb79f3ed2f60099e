/*
 * Connects the shared navigation interface to a BaseFragmentActivity. It sets the activity's
 * BackButtonEnabled flag and invalidates the options menu so the menu is rebuilt with the new
 * state. It returns true even when no activity is set.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Content.PM;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.UI.ViewCoordination;

namespace BririDex.Shared.Droid.UI.ViewCoordination
{
    public class AndroidNavigation : BririDex.Shared.Core.UI.ViewCoordination.IPlatformNavigation
    {
        public BaseFragmentActivity Activity { get; set; }

        public AndroidNavigation()
        {
        }

        public bool EnableBackwardkNavigation(bool bEnabled)
        {
            bool bSuccess = true;

            BririDex.Shared.Core.Diagnostics.Logger.Trace("[AndroidNavigation:EnableBackwardkNavigation] bEnabled=" + bEnabled);

            if (Activity != null)
            {
                // InvalidateOptionsMenu comes after the flag so the rebuilt menu reads the new
                // value.
                Activity.BackButtonEnabled = bEnabled;
                ((Activity)Activity).InvalidateOptionsMenu();
            }

            return bSuccess;
        }
    }
}
