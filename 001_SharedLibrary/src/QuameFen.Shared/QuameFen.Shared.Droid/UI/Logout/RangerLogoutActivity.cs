/*
 * Shows a logout screen that runs the logout as soon as it opens and then lets the user exit. The
 * activity hosts the layout and turns the back key into an exit, while the fragment does the work.
 * On its first populate it either calls HostLogout directly for a forced logout or runs
 * ExecuteLogout on a worker thread. Either path ends in LogoutSuccess, which switches to the
 * content holding the exit button, or in LogoutFailure, which hands the error to the shared
 * handler or shows a blocking alert. The ForcedLogout intent extra, read by both classes, picks
 * the path and the message text.
 */
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Droid.UI.Common;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Logout
{
    public class RangerLogoutActivity
        : BaseFragmentActivity
    {
        /// <summary>
        /// Boolean intent extra key read by both classes; when true the fragment skips
        /// ExecuteLogout and shows the forced-logout message. A missing extra reads as false.
        /// </summary>
        public const string INTENT_FORCED_LOGOUT = "ForcedLogout";

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerLogoutActivity:UfInitializeScreen]");
            this.ActionBar.Title = this.Resources.GetString(global::Shared.Droid.Resource.String.logout_activity_title);
            this.SetContentView(global::Shared.Droid.Resource.Layout.ranger_logout_activity);

            // The flag is read here only for the trace below; the fragment reads it again from the
            // same intent to choose its behaviour.
            bool bForcedLogout = this.Intent.GetBooleanExtra(RangerLogoutActivity.INTENT_FORCED_LOGOUT, false);
            Logger.Trace("[RangerLogoutActivity:UfInitializeScreen] bForcedLogout=" + bForcedLogout.ToString());
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerLogoutActivity:UfCleanupScreen]");
        }

        /// <summary>
        /// The base back handling is not called, so pressing back exits through the same NavigateUp
        /// path as the fragment's exit button.
        /// </summary>
        public override void OnBackPressed()
        {
            //Stop Back Button - Force Logout Button
            this.NavigateUp(NavigateUpTypeEnum.Exit);
        }
    }

    public class RangerLogoutFragment
        : BaseFragment
    {
        /// <summary>
        /// Switches between the logout content and the activity indicator; UfInitializeForm
        /// registers both groups before any ShowGroup call.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        /// <summary>
        /// Created in UfInitializeForm, so UfPopulateForm and the logout methods depend on that
        /// having run first.
        /// </summary>
        protected SessionModel m_oSessionModel;
        /// <summary>
        /// Set once logout has started so that later UfPopulateForm calls on this instance don't
        /// start it again.
        /// </summary>
        protected bool m_bLogoutInitiated;

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerLogoutFragment:UfPrepareForm]");
            // attachToRoot is false, so the view is returned unattached for the caller to place in
            // the container.
            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_logout_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerLogoutFragment:UfInitializeForm]");

            // Opened here and paired with UICloseScreenHandler in LogoutSuccess.
            this.m_oSessionModel = new SessionModel();
            this.m_oSessionModel.UIOpenScreenHandler();

            new RangerActivityIndicatorBuilder(this.View)
                .SetTopLabel("Logging Out")
                .SetBottomLabel("Please Wait...");

            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)this.Activity
            };

            // The content group holds the completion message and exit button; both groups are
            // registered before the indicator is shown below.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_logout_fragment_content_view) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main) }, false));
            // The indicator is the group shown while logout runs; LogoutSuccess later switches to
            // Content.
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

            // The message is set now, before logout finishes, and only becomes visible once the
            // Content group is shown.
            TextView oTextView = view.FindViewById<TextView>(global::Shared.Droid.Resource.Id.logout_fragment_logout_text);           
            if (oTextView != null)
            {
                Intent oIntent = this.Activity.Intent;
                bool bForcedLogout = oIntent.GetBooleanExtra(RangerLogoutActivity.INTENT_FORCED_LOGOUT, false);

                if (bForcedLogout)
                    oTextView.Text = this.Resources.GetString(global::Shared.Droid.Resource.String.logout_activity_logout_complete_forced_message);
                else
                    oTextView.Text = this.Resources.GetString(global::Shared.Droid.Resource.String.logout_activity_logout_complete_default_message);
            };

            Button oButtonExit = this.View.FindViewById<Button>(global::Shared.Droid.Resource.Id.logout_fragment_logout_button);
            if (oButtonExit != null)
            {
                oButtonExit.Click += (a, c) =>
                {
                    // EventLimiter drops clicks that come too soon after an earlier one on the
                    // same button, so a double tap doesn't request exit twice.
                    if (!EventLimiter.IsEventTooSoon(oButtonExit))
                    {
                        Logger.Trace("[RangerLogoutFragment:UfInitializeForm:Click] Exit Clicked!");
                        ((BaseFragmentActivity)this.Activity).NavigateUp(BaseFragmentActivity.NavigateUpTypeEnum.Exit);
                        Logger.Trace("[RangerLogoutFragment:UfInitializeForm:Click] Exit Requested");
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerLogoutFragment:UfPopulateForm]");

            // Guard makes logout run at most once per fragment instance even if this method is
            // called again.
            if (!m_bLogoutInitiated)
            {
                Intent oIntent = this.Activity.Intent;
                bool bForcedLogout = oIntent.GetBooleanExtra(RangerLogoutActivity.INTENT_FORCED_LOGOUT, false);
                // The forced path awaits HostLogout and goes straight to LogoutSuccess; it never
                // reaches LogoutFailure.
                if (bForcedLogout)
                {
                    Logger.Trace("[RangerLogoutFragment:UfPopulateForm] Forced Logout");
                    await m_oSessionModel.HostLogout();
                    this.LogoutSuccess();
                } else
                {
                    // The normal path runs LogoutExecute on a thread-pool thread and doesn't wait
                    // for it, so this method returns at once and the outcome arrives through
                    // LogoutSuccess or LogoutFailure.
                    System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(o =>
                    {
                        this.LogoutExecute();
                    }));
                }

                // In the forced path the flag is set only after HostLogout has completed.
                m_bLogoutInitiated = true;
            }
        }

        /// <summary>
        /// Same background logout as the normal UfPopulateForm path, but gated on LogoutPrepare and
        /// re-showing the activity indicator first.
        /// </summary>
        protected void PerformLogout()
        {
            if (this.LogoutPrepare())
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(o =>
                {
                    this.LogoutExecute();
                }));
            }
        }

        protected bool LogoutPrepare()
        {
            Logger.Trace("[RangerLogoutFragment:LogoutPrepare] Done");
            // Always true, so PerformLogout always goes on to the logout.
            return true;
        }

        /// <summary>
        /// When queued from UfPopulateForm or PerformLogout this runs off the UI thread, which is
        /// why the success and failure handlers post view changes through RunOnUiThread.
        /// </summary>
        protected async Task LogoutExecute()
        {
            Logger.Trace("[RangerLogoutFragment:PerformLogin] ===============================================================");
            Logger.Trace("[RangerLogoutFragment:PerformLogin] Execute Logout...");
            ExecuteResult oResult = await m_oSessionModel.ExecuteLogout();
            Logger.Trace("[RangerLogoutFragment:PerformLogin] ...Logout Complete!!");
            Logger.Trace("[RangerLogoutFragment:PerformLogin] ===============================================================");
            Logger.Trace("[RangerLogoutFragment:PerformLogin] oResult= " + oResult?.ToString());

            // A successful result goes to LogoutSuccess; otherwise its error code and message go
            // to LogoutFailure.
            if (oResult.Success)
                this.LogoutSuccess();
            else
                this.LogoutFailure(oResult.ErrorCode, oResult.ErrorMessage);
        }

        protected void LogoutSuccess()
        {
            Logger.Trace("[RangerLogoutFragment:LogoutSuccess]");
            // Runs on whichever thread finished the logout; only the view switch is posted to the
            // UI thread.
            this.m_oSessionModel.UICloseScreenHandler();
            this.Activity.RunOnUiThread(() =>
            {
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        protected void LogoutFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerLogoutFragment:LogoutFailure]");
            // When the shared handler reports the error code as handled, no dialog is shown here.
            if (!RangerWebServiceErrorHandler.Handled(this.Activity, iErrorCode))
            {
                this.Activity.RunOnUiThread(() =>
                {
                    // A null or empty message falls back to the default failure text from
                    // resources.
                    if (sErrorMessage == null || sErrorMessage.Length == 0)
                        sErrorMessage = this.GetString(global::Shared.Droid.Resource.String.logout_activity_logout_failure_default_message);

                    // Not cancelable, so back or an outside tap won't dismiss it; the only button
                    // finishes the activity.
                    new AlertDialog.Builder(this.Activity)
                        .SetTitle(global::Shared.Droid.Resource.String.logout_activity_logout_failure_title)
                        .SetMessage(sErrorMessage)
                        .SetCancelable(false)
                        .SetPositiveButton("OK", (senderAlert, args) =>
                        {
                            Logger.Trace("[LogoutFragment:LoginFailure] OK Pressed");
                            this.Activity.Finish();
                        }).Show();
                });
            }
        }
    }
}
