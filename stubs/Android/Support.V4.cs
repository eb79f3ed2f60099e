// Stand-in for Android.Support.V4.App (Xamarin.Android.Support.v4): fragments with their lifecycle, created from layout XML or by a transaction.
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
    /// <summary>An activity whose fragments follow it: resumed after it, destroyed after it; they add to and handle its options menu.</summary>
    public class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity()
        {
            SupportFragmentManager = new FragmentManager(this);
        }

        public FragmentManager SupportFragmentManager { get; }

        public override LayoutInflater LayoutInflater => new LayoutInflater(this, SupportFragmentManager);

        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            SupportFragmentManager.CreateOptionsMenu(menu, MenuInflater);
            return true;
        }

        public override bool OnOptionsItemSelected(IMenuItem item) => SupportFragmentManager.OptionsItemSelected(item);

        internal override void PerformResume()
        {
            base.PerformResume();
            SupportFragmentManager.Resume();
        }

        internal override void PerformDestroy()
        {
            base.PerformDestroy();
            SupportFragmentManager.Destroy();
        }
    }

    public class Fragment : Java.Lang.Object
    {
        private FragmentManager m_oChildren;

        public FragmentActivity Activity { get; internal set; }

        public View View { get; internal set; }

        public int Id { get; internal set; }

        public bool HasOptionsMenu { get; set; }

        public Resources Resources => Activity.Resources;

        /// <summary>Holds the fragments of this fragment's own layout.</summary>
        public FragmentManager ChildFragmentManager => m_oChildren ?? (m_oChildren = new FragmentManager(Activity));

        public string GetString(int resId) => Resources.GetString(resId);

        public void StartActivity(Intent intent) => Activity.StartActivity(intent);

        public virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnViewCreated(View view, Bundle savedInstanceState)
        {
        }

        public virtual void OnResume()
        {
        }

        public virtual void OnDestroyView()
        {
        }

        public virtual void OnDestroy()
        {
        }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
        }

        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        internal void PerformResume()
        {
            OnResume();
            m_oChildren?.Resume();
        }

        internal void PerformDestroy()
        {
            m_oChildren?.Destroy();
            OnDestroyView();
            OnDestroy();
        }

        internal void CreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            if (HasOptionsMenu)
            {
                OnCreateOptionsMenu(menu, inflater);
            }
            m_oChildren?.CreateOptionsMenu(menu, inflater);
        }

        internal bool OptionsItemSelected(IMenuItem item) => (HasOptionsMenu && OnOptionsItemSelected(item)) || (m_oChildren?.OptionsItemSelected(item) ?? false);
    }

    /// <summary>The fragments of an activity (or of a fragment), by the id of their &lt;fragment&gt; element or container.</summary>
    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity m_oActivity;
        private readonly List<Fragment> m_oFragments = new List<Fragment>();
        private bool m_bResumed;

        internal FragmentManager(FragmentActivity activity)
        {
            m_oActivity = activity;
        }

        public Fragment FindFragmentById(int id) => m_oFragments.LastOrDefault(f => f.Id == id);

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        /// <summary>Creates the fragment's view in the container: OnCreate, OnCreateView (its view is added), OnViewCreated, and OnResume when already resumed.</summary>
        internal View Attach(Fragment fragment, int id, ViewGroup container)
        {
            fragment.Activity = m_oActivity;
            fragment.Id = id;
            m_oFragments.Add(fragment);
            // The saved state is always null here, even where Android would pass state saved
            // before recreation.
            fragment.OnCreate(null);
            // A fragment whose OnCreateView gives null gets an empty FrameLayout here and still
            // receives OnViewCreated. In Android it has no view and OnViewCreated is not called.
            View oView = fragment.OnCreateView(new LayoutInflater(m_oActivity, fragment.ChildFragmentManager), container, null) ?? new FrameLayout(m_oActivity);
            fragment.View = oView;
            container?.AddView(oView);
            fragment.OnViewCreated(oView, null);
            if (m_bResumed)
            {
                fragment.PerformResume();
            }
            return oView;
        }

        internal void Replace(int containerViewId, Fragment fragment)
        {
            m_oFragments.Where(f => f.Id == containerViewId).ToList().ForEach(Remove);
            var oContainer = m_oActivity.FindViewById<ViewGroup>(containerViewId);
            // This removes every view in the container, not only the views of the replaced
            // fragments as in Android.
            oContainer.RemoveAllViews();
            Attach(fragment, containerViewId, oContainer);
        }

        private void Remove(Fragment fragment)
        {
            m_oFragments.Remove(fragment);
            fragment.PerformDestroy();
        }

        internal void Resume()
        {
            m_bResumed = true;
            m_oFragments.ToList().ForEach(f => f.PerformResume());
        }

        internal void Destroy()
        {
            m_bResumed = false;
            m_oFragments.ToList().ForEach(Remove);
        }

        internal void CreateOptionsMenu(IMenu menu, MenuInflater inflater) => m_oFragments.ToList().ForEach(f => f.CreateOptionsMenu(menu, inflater));

        internal bool OptionsItemSelected(IMenuItem item) => m_oFragments.ToList().Any(f => f.OptionsItemSelected(item));
    }

    /// <summary>Collects operations; Commit carries them out on the UI thread after the current work, as Android does.</summary>
    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentManager m_oManager;
        private readonly List<System.Action> m_oOperations = new List<System.Action>();

        internal FragmentTransaction(FragmentManager manager)
        {
            m_oManager = manager;
        }

        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            m_oOperations.Add(() => m_oManager.Replace(containerViewId, fragment));
            return this;
        }

        public int Commit()
        {
            Android.App.ActivityHost.Post(() => m_oOperations.ForEach(o => o()));
            // This stub always returns 0. Android returns the back-stack entry id when
            // AddToBackStack was called and a negative number otherwise.
            return 0;
        }
    }
}
