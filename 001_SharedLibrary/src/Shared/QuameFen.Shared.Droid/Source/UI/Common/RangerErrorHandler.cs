/*
 * Turns one web-service error code into navigation: a closed session sends the user to the logout
 * screen.
 */
namespace QuameFen.Shared.Droid.UI.Common
{
    using global::Android.App;
    using global::Android.Content;
    
    using BririDex.Shared.Core.Diagnostics;

    using QuameFen.Shared.Droid.UI.Logout;

    public class RangerWebServiceErrorHandler
    {
        //
        // Error Codes...
        //
        public const int ERROR_SESSION_CLOSED = -100;

        //
        // Public...
        //

        public RangerWebServiceErrorHandler()
        {
            // Do nothing!
        }

        //
        // Static Public...
        //

        public static bool Handled(Activity oActivity, int iErrorCode)
        {
            bool bHandled = false;

            Logger.Trace("[RangerWebServiceErrorHandler:Handled] iErrorCode=" + iErrorCode);

            // Only ERROR_SESSION_CLOSED with a non-null activity is handled; any other code, or a
            // null activity, returns false so the caller deals with it.
            if ((iErrorCode == ERROR_SESSION_CLOSED) && (oActivity != null))
            {
                // The logout screen starts on the UI thread with ForcedLogout set to true, and
                // Handled returns true without waiting for it.
                oActivity.RunOnUiThread(() =>
                {
                    Intent intent = new Intent(oActivity, typeof(RangerLogoutActivity));
                    intent.PutExtra("ForcedLogout", true);
                    oActivity.StartActivity(intent);
                });

                bHandled = true;
            }

            return bHandled;
        }
    }
}
