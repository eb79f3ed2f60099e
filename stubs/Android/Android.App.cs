// Stand-in for Android.App of Xamarin.Android: activities and their lifecycle (driven by ActivityHost), the application, action bar, alert dialogs.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    /// <summary>Marks the application class (the manifest's application android:name).</summary>
    public sealed class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
    }

    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public string Icon { get; set; }

        public string Theme { get; set; }

        public ScreenOrientation ScreenOrientation { get; set; }

        public LaunchMode LaunchMode { get; set; }

        public ConfigChanges ConfigurationChanges { get; set; }

        public SoftInput WindowSoftInputMode { get; set; }
    }

    public class Application : Context
    {
        private readonly List<IActivityLifecycleCallbacks> m_oCallbacks = new List<IActivityLifecycleCallbacks>();

        /// <summary>
        /// Both arguments are ignored here, while Xamarin.Android uses them to bind the managed
        /// object to its Java peer.
        /// </summary>
        public Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer)
        {
        }

        /// <summary>The running application (ActivityHost.Application).</summary>
        public static Context Context => ActivityHost.Application;

        public virtual void OnCreate()
        {
        }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => m_oCallbacks.Add(callback);

        internal void Dispatch(Action<IActivityLifecycleCallbacks> call) => m_oCallbacks.ForEach(call);

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);

            void OnActivityDestroyed(Activity activity);

            void OnActivityPaused(Activity activity);

            void OnActivityResumed(Activity activity);

            void OnActivitySaveInstanceState(Activity activity, Bundle outState);

            void OnActivityStarted(Activity activity);

            void OnActivityStopped(Activity activity);
        }
    }

    /// <summary>
    /// A screen: its content (a FrameLayout with id Android.Resource.Id.Content) holds the view tree of SetContentView.
    /// ActivityHost creates it for an Intent and calls its lifecycle in Android's order; the base methods tell the application's lifecycle callbacks.
    /// </summary>
    public class Activity : Context
    {
        private readonly FrameLayout m_oContent;

        public Activity()
        {
            m_oContent = new FrameLayout(this) { Id = Android.Resource.Id.Content };
            string sLabel = GetType().GetCustomAttribute<ActivityAttribute>(false)?.Label;
            ActionBar = new ActionBar { Title = sLabel != null ? LayoutInflater.ResolveText(sLabel) : ActivityHost.PackageInfo.ApplicationInfo.Label };
        }

        public Intent Intent { get; set; }

        public Application Application => ActivityHost.Application;

        public ActionBar ActionBar { get; }

        public bool IsTaskRoot => ActivityHost.Activities.Count > 0 && ActivityHost.Activities[0] == this;

        public bool IsFinishing { get; internal set; }

        public virtual LayoutInflater LayoutInflater => new LayoutInflater(this, null);

        public MenuInflater MenuInflater => new MenuInflater();

        public View CurrentFocus
        {
            get
            {
                for (View oView = View.Focused; oView != null; oView = oView.Parent)
                {
                    if (oView == m_oContent)
                    {
                        return View.Focused;
                    }
                }
                return null;
            }
        }

        internal bool Started { get; set; }

        internal bool Resumed { get; set; }

        /// <summary>The activity that asked for this one's result, and its request code.</summary>
        internal Activity ResultTarget { get; set; }

        internal int RequestCode { get; set; } = -1;

        public void SetContentView(int layoutResID)
        {
            m_oContent.RemoveAllViews();
            LayoutInflater.Inflate(layoutResID, m_oContent, true);
        }

        public void SetContentView(View view)
        {
            m_oContent.RemoveAllViews();
            m_oContent.AddView(view);
        }

        public View FindViewById(int id) => m_oContent.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => m_oContent.FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (ActivityHost.IsUiThread)
            {
                action();
            }
            else
            {
                ActivityHost.Post(action);
            }
        }

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public void StartActivityForResult(Intent intent, int requestCode) => ActivityHost.StartActivity(this, intent, requestCode);

        public void Finish() => ActivityHost.Finish(this);

        /// <summary>
        /// The body is empty here, while Android marks the options menu invalid so that
        /// OnCreateOptionsMenu runs again.
        /// </summary>
        public void InvalidateOptionsMenu()
        {
        }

        /// <summary>
        /// An override that skips the base call goes unnoticed in this stub, while Android throws
        /// SuperNotCalledException for the lifecycle methods.
        /// </summary>
        protected internal virtual void OnCreate(Bundle savedInstanceState) => Application?.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));

        protected internal virtual void OnStart() => Application?.Dispatch(c => c.OnActivityStarted(this));

        protected internal virtual void OnResume() => Application?.Dispatch(c => c.OnActivityResumed(this));

        protected internal virtual void OnPause() => Application?.Dispatch(c => c.OnActivityPaused(this));

        protected internal virtual void OnStop() => Application?.Dispatch(c => c.OnActivityStopped(this));

        protected internal virtual void OnDestroy() => Application?.Dispatch(c => c.OnActivityDestroyed(this));

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        internal virtual void PerformResume() => OnResume();

        internal virtual void PerformDestroy() => OnDestroy();

        public virtual void OnBackPressed() => Finish();

        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Permission[] grantResults)
        {
        }
    }

    public class ActionBar : Java.Lang.Object
    {
        public string Title { get; set; }

        public void SetTitle(int resId) => Title = Android.Content.Res.Resources.Instance.GetString(resId);
    }

    /// <summary>A dialog shown over the current screen: Show adds it to ActivityHost.Dialogs, Dismiss takes it away.</summary>
    public class Dialog : Java.Lang.Object
    {
        /// <summary>
        /// The constructor is internal here, while Android's Dialog(Context) is public.
        /// </summary>
        internal Dialog(Context context)
        {
            ContentView = new FrameLayout(context);
        }

        internal FrameLayout ContentView { get; }

        public bool Cancelable { get; internal set; } = true;

        public void Show() => ActivityHost.Show(this);

        public void Dismiss() => ActivityHost.Dismiss(this);

        public T FindViewById<T>(int id) where T : View => ContentView.FindViewById<T>(id);
    }

    /// <summary>Title, message (a TextView with id Android.Resource.Id.Message) and up to two buttons; PerformClick presses one.</summary>
    public class AlertDialog : Dialog
    {
        private const int ButtonPositive = -1;
        private const int ButtonNegative = -2;

        private readonly Builder m_oBuilder;

        private AlertDialog(Builder builder) : base(builder.Context)
        {
            m_oBuilder = builder;
            Cancelable = builder.IsCancelable;
            ContentView.AddView(new TextView(builder.Context) { Id = Android.Resource.Id.Message, Text = builder.Message });
        }

        public string Title => m_oBuilder.Title;

        public string Message => m_oBuilder.Message;

        public string PositiveButton => m_oBuilder.Positive;

        public string NegativeButton => m_oBuilder.Negative;

        /// <summary>Presses the positive or negative button: the dialog is dismissed, then the button's handler runs.</summary>
        public void PerformClick(bool positive)
        {
            Dismiss();
            (positive ? m_oBuilder.OnPositive : m_oBuilder.OnNegative)?.Invoke(this, new DialogClickEventArgs(positive ? ButtonPositive : ButtonNegative));
        }

        public class Builder : Java.Lang.Object
        {
            public Builder(Context context)
            {
                Context = context;
            }

            internal Context Context { get; }

            internal string Title { get; private set; }

            internal string Message { get; private set; }

            internal bool IsCancelable { get; private set; } = true;

            internal string Positive { get; private set; }

            internal string Negative { get; private set; }

            internal EventHandler<DialogClickEventArgs> OnPositive { get; private set; }

            internal EventHandler<DialogClickEventArgs> OnNegative { get; private set; }

            public Builder SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Builder SetTitle(int titleId) => SetTitle(Android.Content.Res.Resources.Instance.GetString(titleId));

            public Builder SetMessage(string message)
            {
                Message = message;
                return this;
            }

            public Builder SetMessage(Java.Lang.ICharSequence message) => SetMessage(message?.ToString());

            public Builder SetCancelable(bool cancelable)
            {
                IsCancelable = cancelable;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                Positive = text;
                OnPositive = handler;
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                Negative = text;
                OnNegative = handler;
                return this;
            }

            public AlertDialog Create() => new AlertDialog(this);

            public AlertDialog Show()
            {
                AlertDialog oDialog = Create();
                oDialog.Show();
                return oDialog;
            }
        }
    }

    /// <summary>One task, the app's, always in front.</summary>
    public class ActivityManager : Java.Lang.Object
    {
        /// <summary>
        /// maxNum is ignored and the list always holds one task; Android returns at most maxNum
        /// tasks.
        /// </summary>
        public IList<RunningTaskInfo> GetRunningTasks(int maxNum) =>
            new List<RunningTaskInfo> { new RunningTaskInfo { TopActivity = new ComponentName(ActivityHost.PackageName, ActivityHost.CurrentActivity?.GetType().FullName) } };

        /// <summary>
        /// The body is empty here, while Android brings the given task to the front.
        /// </summary>
        public void MoveTaskToFront(int taskId, int flags)
        {
        }

        public class RunningTaskInfo : Java.Lang.Object
        {
            /// <summary>
            /// The id is fixed at 1 here, while Android gives the task id that the system assigned.
            /// </summary>
            public int Id { get; } = 1;

            public ComponentName TopActivity { get; internal set; }
        }
    }
}
