// Stand-in for the Android system's part (Xamarin.Android host): the one UI thread, the activity back stack, and what the app showed (dialogs, intents for other apps).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// Plays the Android system for a program that drives the app (a device or a test):
    /// Start creates the application and its launcher activity; Run executes on the UI thread (where all view work belongs);
    /// CurrentActivity, Title, Dialogs and Intents tell what is on screen; Menu, SelectMenuItem, Back and Answer act on it.
    /// StartActivity and Finish take effect on the UI thread after the current work, in Android's lifecycle order.
    /// </summary>
    public static class ActivityHost
    {
        private static readonly BlockingCollection<Action> s_oQueue = new BlockingCollection<Action>();
        private static readonly List<Activity> s_oStack = new List<Activity>();
        private static readonly List<Dialog> s_oDialogs = new List<Dialog>();
        private static readonly List<Intent> s_oIntents = new List<Intent>();
        private static readonly Thread s_oUiThread;

        static ActivityHost()
        {
            s_oUiThread = new Thread(Loop) { IsBackground = true, Name = "UI" };
            s_oUiThread.Start();
        }

        public static Application Application { get; private set; }

        public static string PackageName { get; set; } = "com.quamefen.ranger";

        public static PackageInfo PackageInfo { get; } = new PackageInfo();

        /// <summary>
        /// The app's private files folder (Context.FilesDir), the phone's local application data folder as on Xamarin.Android (under XDG_DATA_HOME or HOME);
        /// external files go in its "external" folder, the shared preferences in its "shared_prefs" folder.
        /// </summary>
        public static string FilesDir { get; set; } = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);

        public static bool IsUiThread => Thread.CurrentThread == s_oUiThread;

        /// <summary>The async void handlers (clicks, lifecycle) begun on the UI thread that have not finished yet.</summary>
        public static int Working => s_iWorking;
        private static int s_iWorking;

        /// <summary>The back stack, bottom first.</summary>
        public static IReadOnlyList<Activity> Activities
        {
            get { lock (s_oStack) return s_oStack.ToList(); }
        }

        public static Activity CurrentActivity => Activities.LastOrDefault();

        public static string Title => CurrentActivity?.ActionBar.Title;

        /// <summary>The dialogs showing, the last on top.</summary>
        public static IReadOnlyList<Dialog> Dialogs
        {
            get { lock (s_oDialogs) return s_oDialogs.ToList(); }
        }

        /// <summary>Intents started for other apps (map, dialer, e-mail, SMS, camera), oldest first.</summary>
        public static IReadOnlyList<Intent> Intents
        {
            get { lock (s_oIntents) return s_oIntents.ToList(); }
        }

        /// <summary>Creates the application (OnCreate) and starts the launcher activity, on the UI thread.</summary>
        public static void Start(Application application, Type launcher)
        {
            Run(() =>
            {
                Application = application;
                application.OnCreate();
                Launch(new Intent(application, launcher));
            });
        }

        public static void Post(Action action) => s_oQueue.Add(action);

        /// <summary>Runs the action on the UI thread after the work queued before it, and waits; its exception is rethrown here.</summary>
        public static void Run(Action action)
        {
            if (IsUiThread)
            {
                action();
                return;
            }
            ExceptionDispatchInfo oError = null;
            using (var oDone = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try { action(); }
                    catch (Exception e) { oError = ExceptionDispatchInfo.Capture(e); }
                    finally { oDone.Set(); }
                });
                oDone.Wait();
            }
            oError?.Throw();
        }

        public static T Run<T>(Func<T> func)
        {
            T oResult = default(T);
            Run(() => { oResult = func(); });
            return oResult;
        }

        /// <summary>The current activity's options menu, as it creates it now.</summary>
        public static IMenu Menu() => Run(() =>
        {
            var oMenu = new Views.Menu();
            CurrentActivity?.OnCreateOptionsMenu(oMenu);
            return (IMenu)oMenu;
        });

        /// <summary>Selects the item of the current options menu; false when the menu has no such item or nobody handled it.</summary>
        public static bool SelectMenuItem(int itemId) => Run(() =>
        {
            IMenu oMenu = Menu();
            IMenuItem oItem = Enumerable.Range(0, oMenu.Size()).Select(oMenu.GetItem).FirstOrDefault(i => i.ItemId == itemId);
            return oItem != null && CurrentActivity.OnOptionsItemSelected(oItem);
        });

        /// <summary>The back key: cancels the top dialog when it is cancelable, else goes to the current activity.</summary>
        public static void Back() => Run(() =>
        {
            Dialog oDialog = Dialogs.LastOrDefault();
            if (oDialog == null)
            {
                CurrentActivity?.OnBackPressed();
            }
            else if (oDialog.Cancelable)
            {
                oDialog.Dismiss();
            }
        });

        /// <summary>The other app's answer to an intent started for a result (e.g. the camera): delivered to the caller's OnActivityResult.</summary>
        public static void Answer(Intent intent, Result resultCode, Intent data = null) => Run(() =>
        {
            lock (s_oIntents) s_oIntents.Remove(intent);
            if (intent.Caller is Activity oCaller && intent.RequestCode >= 0)
            {
                oCaller.OnActivityResult(intent.RequestCode, resultCode, data);
            }
        });

        internal static void Show(Dialog dialog)
        {
            lock (s_oDialogs) s_oDialogs.Add(dialog);
        }

        internal static void Dismiss(Dialog dialog)
        {
            lock (s_oDialogs) s_oDialogs.Remove(dialog);
        }

        internal static void StartActivity(Context caller, Intent intent, int requestCode)
        {
            intent.Caller = caller;
            intent.RequestCode = requestCode;
            if (intent.ActivityType == null)
            {
                lock (s_oIntents) s_oIntents.Add(intent);
            }
            else
            {
                Post(() => Launch(intent));
            }
        }

        internal static void Finish(Activity activity)
        {
            activity.IsFinishing = true;
            Post(() => Remove(activity));
        }

        private static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiSynchronizationContext());
            foreach (Action oAction in s_oQueue.GetConsumingEnumerable())
            {
                try
                {
                    oAction();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("[ActivityHost] UNCAUGHT " + e);
                }
            }
        }

        /// <summary>
        /// Creates the intent's activity on top (with ClearTop, an instance of its type and all above it are finished first):
        /// the previous top pauses, the new one is created, started and resumed, then the previous one stops.
        /// </summary>
        private static void Launch(Intent intent)
        {
            int iExisting = Activities.ToList().FindIndex(a => a.GetType() == intent.ActivityType);
            if (intent.Flags.HasFlag(ActivityFlags.ClearTop) && iExisting >= 0)
            {
                Activities.Skip(iExisting).Reverse().ToList().ForEach(Destroy);
            }
            Activity oPrevious = CurrentActivity;
            var oActivity = (Activity)Activator.CreateInstance(intent.ActivityType);
            oActivity.Intent = intent;
            oActivity.ResultTarget = intent.RequestCode >= 0 ? intent.Caller as Activity : null;
            oActivity.RequestCode = intent.RequestCode;
            Pause(oPrevious);
            lock (s_oStack) s_oStack.Add(oActivity);
            oActivity.OnCreate(null);
            if (!oActivity.IsFinishing)
            {
                Resume(oActivity);
            }
            Stop(oPrevious);
        }

        /// <summary>Takes a finished activity away: the one below gets the result and resumes, then the finished one stops and is destroyed.</summary>
        private static void Remove(Activity activity)
        {
            bool bTop = CurrentActivity == activity;
            Pause(activity);
            lock (s_oStack)
            {
                if (!s_oStack.Remove(activity))
                {
                    return;
                }
            }
            activity.ResultTarget?.OnActivityResult(activity.RequestCode, Result.Canceled, null);
            if (bTop && CurrentActivity != null)
            {
                Resume(CurrentActivity);
            }
            Stop(activity);
            activity.PerformDestroy();
        }

        private static void Resume(Activity activity)
        {
            if (!activity.Started)
            {
                activity.Started = true;
                activity.OnStart();
            }
            if (!activity.Resumed)
            {
                activity.Resumed = true;
                activity.PerformResume();
            }
        }

        private static void Pause(Activity activity)
        {
            if (activity != null && activity.Resumed)
            {
                activity.Resumed = false;
                activity.OnPause();
            }
        }

        private static void Stop(Activity activity)
        {
            Pause(activity);
            if (activity != null && activity.Started)
            {
                activity.Started = false;
                activity.OnStop();
            }
        }

        private static void Destroy(Activity activity)
        {
            activity.IsFinishing = true;
            Stop(activity);
            lock (s_oStack) s_oStack.Remove(activity);
            activity.PerformDestroy();
        }

        /// <summary>Continuations of awaits begun on the UI thread come back to it.</summary>
        private class UiSynchronizationContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => ActivityHost.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => Run(() => d(state));

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted() => Interlocked.Increment(ref s_iWorking);

            public override void OperationCompleted() => Interlocked.Decrement(ref s_iWorking);
        }
    }
}
