/*
 * Wraps an Android View for the shared view coordination layer. Show sets the view to Visible, and
 * Hide sets it to Gone, which also removes it from layout rather than only hiding it. Both return
 * false when no View is set. SamePlatformView compares the wrapped views of two AndroidView
 * instances.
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
    public class AndroidView : BririDex.Shared.Core.UI.ViewCoordination.IPlatformView
    {
        public View View { get; set; }

        public AndroidView()
        {
        }

        public bool Show()
        {
            bool bSuccess = false;

            if (View != null)
            {
                View.Visibility = ViewStates.Visible;
                bSuccess = true;
            }

            return bSuccess;
        }

        public bool Hide()
        {
            bool bSuccess = false;

            if (View != null)
            {
                View.Visibility = ViewStates.Gone;
                bSuccess = true;
            }

            return bSuccess;
        }

        public bool SamePlatformView(IPlatformView oView)
        {
            bool bSuccess = false;

            if (oView is AndroidView)
            {
                // Only another AndroidView can match; its View is compared with ==, and any other
                // IPlatformView type gives false.
                bSuccess = (View == ((AndroidView)oView).View);
            }

            return bSuccess;
        }
    }
}
