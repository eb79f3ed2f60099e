/*
 * Shows alerts and refreshes the screen on Android. Notify posts a lambda to the main looper and
 * returns true at once, so the caller never learns whether anything was shown. On the UI thread
 * the lambda takes the current activity from the BaseApplication. It then either calls
 * RefreshScreen or calls ShowAlert, which checks the priority threshold, shows a modal OK dialog,
 * may start the audible loop and brings the app's task to the front. Pressing OK stops the sound
 * and refreshes the screen. Failures at every stage are only logged.
 */
using System;
using Android.App;
using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Core.UI.Alert;
using System.Threading.Tasks;
using System.Diagnostics;
using Android.OS;
using Android.Content;

namespace BririDex.Shared.Droid.UI.Alert
{
    /// <summary>
    /// T is the navigation value that callers pass; this class only hands it on to ShowAlert and
    /// does not read it.
    /// </summary>
    public class AndroidAlertManager<T> : Core.UI.Alert.BaseAlertManager, Core.UI.Alert.IAlertManager<T>
    {
        public AndroidAlertManager()
        {
            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:AndroidAlertManager]");
        }

        /// <summary>
        /// Passes bRefresh true, so the posted work calls RefreshScreen; the null title and
        /// message, the default navigation value and the Trace priority are never used on that
        /// path.
        /// </summary>
        public bool Refresh()
        {
            return Notify(null, null, (String)null, default(T), Core.UI.Alert.AlertPriority.Trace, false, true);
        }

        /// <summary>
        /// Same as the five-argument overload with bAudible set to true.
        /// </summary>
        public bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority)
        {
            return Notify(sTitle, sMessage, (String)null, eNavigation, ePriority, true, false);
        }

        public bool Notify(string sTitle, string sMessage, T eNavigation, AlertPriority ePriority, bool bAudible)
        {
            return Notify(sTitle, sMessage, (String)null, eNavigation, ePriority, bAudible, false);
        }

        /// <summary>
        /// Returns true once the work is queued, even if it later finds no activity or throws; the
        /// outcome is only visible in the log.
        /// </summary>
        public bool Notify(string sTitle, string sMessage, string sNotificationSummary, T eNavigation, AlertPriority ePriority, bool bAudible, bool bRefresh)
        {
            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify]");

            // A Handler on the main looper makes dialog and view calls run on the UI thread,
            // whatever thread Notify was called from.
            using (Handler oHandler = new Handler(Looper.MainLooper))
            {
                oHandler.Post(async () =>
                {
                    Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] UI THREAD");

                    try
                    {
                        // CurrentActivity only exists on BaseApplication; any other application
                        // type drops the request and writes a log line.
                        if (Application.Context is BaseApplication)
                        {
                            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] Have Application");
                            BaseApplication oApplication = (BaseApplication)Application.Context;

                            Android.App.Activity oActivity = oApplication.CurrentActivity;
                            // With no current activity there is no window to attach a dialog to,
                            // so the alert is lost rather than queued.
                            if (oActivity != null)
                            {
                                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] Have Activity");

                                if (bRefresh)
                                {
                                    await RefreshScreen(oActivity);
                                }
                                else
                                {
                                    await ShowAlert(oApplication, oActivity, sTitle, sMessage, eNavigation, ePriority, bAudible);
                                }
                            }
                            else
                            {
                                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] ERROR - No Activity!");
                            }
                        }
                        else
                        {
                            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] ERROR - Application not a BaseApplication!");
                        }
                    }
                    catch (System.Exception e)
                    {
                        // The async lambda catches everything itself, so an exception after an
                        // await is logged instead of escaping onto the looper.
                        Core.Diagnostics.Logger.Trace("[AndroidAlertManager:Notify] EXCEPTION E=" + e);
                    }
                });
            }

            return true;
        }

        /// <summary>
        /// Only a BaseFragmentActivity has UfRefreshScreen; for any other activity, or null, this
        /// does nothing, and exceptions are only logged.
        /// </summary>
        protected virtual async Task RefreshScreen(Android.App.Activity oActivity)
        {
            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:RefreshScreen]");

            try
            {
                if ((oActivity != null) && (oActivity is BaseFragmentActivity))
                {
                    await ((BaseFragmentActivity)oActivity).UfRefreshScreen();
                }
            }
            catch (System.Exception e)
            {
                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:RefreshScreen] EXCEPTION E=" + e);
            }
        }

        /// <summary>
        /// If AlertPriorityMeetsUserThreshold (from the base class) rejects the priority, nothing
        /// is shown, played or brought forward; the method returns true in both cases.
        /// </summary>
        public virtual async Task<bool> ShowAlert(BaseApplication oApplication, Android.App.Activity oActivity, string sTitle, string sMessage, T eNavigation, AlertPriority ePriority, bool bAudible)
        {
            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert]");

            if (AlertPriorityMeetsUserThreshold(ePriority))
            {
                // SetCancelable(false) blocks dismissal by back press or an outside touch, so OK
                // is the only way to close the dialog, and that is where StopAudible and the
                // refresh run.
                var oBuilder = new AlertDialog.Builder(oActivity);

                // Build alert
                oBuilder.SetTitle(sTitle)
                        .SetMessage(sMessage)
                        .SetCancelable(false)
                        .SetPositiveButton("OK", async (senderAlert, args) =>
                        {
                            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert:OK] OK Pressed");
                            // The sound is stopped before the refresh is awaited, so it ends as
                            // soon as the user presses OK.
                            StopAudible();
                            await RefreshScreen(oActivity);
                        })
                        .Show();

                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert] bAudible=" + bAudible);
                if (bAudible)
                {
                    // Starts only after Show has returned, so sound or vibration follows a visible
                    // dialog.
                    StartAudible(15);
                }

                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert] Request foreground");
                // The dialog is attached to the current activity first; moving the task to the
                // front then lets the user see it if the app was in the background.
                BringAppToForegroundIfNotAlready(oApplication);
            }
            else
            {
                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert] ALERT SKIPPED. Below notification threshold in Settings.");
            }

            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:ShowAlert] Done");

            return true;
        }

        /// <summary>
        /// Returns true straight away when the app is already in the foreground; otherwise it
        /// returns whatever BringAppToForeground reports.
        /// </summary>
        protected bool BringAppToForegroundIfNotAlready(BaseApplication oApp)
        {
            bool bSuccess = false;

            if (!oApp.IsApplicationInForeground())
            {
                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForegroundIfNotAlready] App IS NOT in foreground.");
                bSuccess = BringAppToForeground(oApp);
            }
            else
            {
                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForegroundIfNotAlready] App IS in foreground");
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Looks for a running task whose top activity belongs to this package and moves it to the
        /// front. It returns false if no task matches or if any call throws; more than one match
        /// makes SingleOrDefault throw, which also ends in false.
        /// </summary>
        protected bool BringAppToForeground(Android.Content.Context oContext)
        {
            bool bSuccess = false;

            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForeground]");
            try
            {
                var oActivityManager = (ActivityManager)oContext.GetSystemService(Context.ActivityService);
                // 100 is the largest number of running tasks requested from ActivityManager.
                var oRunningTasks = new List<ActivityManager.RunningTaskInfo>(oActivityManager.GetRunningTasks(100));
                if (oRunningTasks != null)
                {
                    Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForeground] oContext.PackageName=" + oContext.PackageName);
                    var oMyTask = oRunningTasks.SingleOrDefault(match => match.TopActivity.PackageName.Equals(oContext.PackageName));
                    if (oMyTask != null)
                    {
                        Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForeground] oMyTask.Id=" + oMyTask.Id);
                        oActivityManager.MoveTaskToFront(oMyTask.Id, 0);
                        bSuccess = true;
                    }
                }
            }
            catch (System.Exception e)
            {
                Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForeground2] EXCEPTION E=" + e);
            }

            Core.Diagnostics.Logger.Trace("[AndroidAlertManager:BringAppToForeground2] bSuccess=" + bSuccess);

            return bSuccess;
        }
    }
}
