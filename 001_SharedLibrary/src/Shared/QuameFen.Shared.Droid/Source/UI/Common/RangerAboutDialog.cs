/*
 * Shows a modal about box built from string resources. The title gets the app name, and the
 * message gets the app name plus the application version and host system, rendered as HTML with
 * tappable links.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Text;
    using Android.Text.Method;
    using BririDex.Shared.Core.Environment;
    using System;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;

    public class RangerAboutDialog
    {
        public RangerAboutDialog()
        {
            // Do nothing!
        }

        //
        // Public
        //

        public void Show(Context oContext)
        {
            string sCopyright = oContext.Resources.GetString(Resource.String.ranger_general_company_name);

            string sName = oContext.Resources.GetString(Resource.String.ranger_general_app_name);
            string sTitle = oContext.Resources.GetString(Resource.String.ranger_about_title);
            string sMessage = oContext.Resources.GetString(Resource.String.ranger_about_message);

            SystemInfo oSystemInfo = new SystemInfo(null);
            ApplicationInfo oApplicationInfo = new ApplicationInfo(null);

            // The title resource is a format string with the app name at {0}; the message takes
            // the app name at {0} and the version and host system, joined by one space, at {1}.
            sTitle = string.Format(sTitle, sName);
            sMessage = string.Format(sMessage, sName, oApplicationInfo.AppVersion + " " + oApplicationInfo.HostSystem);

            AlertDialog oDialog = new AlertDialog.Builder(oContext)
                                    .SetTitle(sTitle)
                                    .SetMessage(Html.FromHtml(sMessage))
                                    .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args)
                                    {
                                        // The OK handler does nothing; the dialog closes through
                                        // the positive button's default dismiss.
                                        ;
                                    }
                                    ).Create();

            oDialog.Show();
            // Done after Show, because the message TextView exists only once the dialog has been
            // shown; LinkMovementMethod lets the HTML links respond to taps.
            oDialog.FindViewById<TextView>(Android.Resource.Id.Message).MovementMethod = LinkMovementMethod.Instance;
        }
    }
}
