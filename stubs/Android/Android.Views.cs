// Stand-in for Android.Views of Xamarin.Android: views that keep their state, a view tree searched by id, option menus from the project's menu XML.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum SoftInput
    {
        AdjustResize = 0x10,
    }

    public enum FocusSearchDirection
    {
        Down = 130,
    }

    public class View : Java.Lang.Object
    {
        public const int NoId = -1;

        private static View s_oFocused;
        private IOnClickListener m_oClickListener;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public int Id { get; set; } = NoId;

        public ViewGroup Parent { get; internal set; }

        public ViewStates Visibility { get; set; }

        public bool Enabled { get; set; } = true;

        public Java.Lang.Object Tag { get; set; }

        /// <summary>The view's name for accessibility (and for the device when the view has no resource id, e.g. a preference's view: its key).</summary>
        public string ContentDescription { get; set; }

        /// <summary>The background resource (a drawable or colour id) or colour last set.</summary>
        public object Background { get; private set; }

        public bool IsFocused => s_oFocused == this;

        internal static View Focused => s_oFocused;

        /// <summary>
        /// The view itself stands for the window token even when it is not attached; Android gives
        /// null then.
        /// </summary>
        public Java.Lang.Object WindowToken => this;

        public event EventHandler Click;

        public interface IOnClickListener
        {
            void OnClick(View v);
        }

        public void SetOnClickListener(IOnClickListener l) => m_oClickListener = l;

        /// <summary>A tap: the click listener and the Click handlers run when the view is enabled.</summary>
        public virtual bool PerformClick()
        {
            // A disabled view does nothing and returns false. Android's performClick runs the
            // listener regardless and returns whether one was set.
            if (!Enabled)
            {
                return false;
            }
            m_oClickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }

        public View FindViewById(int id) => id == NoId ? null : Find(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal virtual View Find(int id) => Id == id ? this : null;

        public bool RequestFocus()
        {
            // Always succeeds, even for a hidden or disabled view, and one focused view is kept
            // across the whole program.
            if (s_oFocused != this)
            {
                s_oFocused?.ClearFocus();
                s_oFocused = this;
                OnFocusChanged(true, FocusSearchDirection.Down, null);
            }
            return true;
        }

        public void ClearFocus()
        {
            if (s_oFocused == this)
            {
                s_oFocused = null;
                OnFocusChanged(false, FocusSearchDirection.Down, null);
            }
        }

        protected virtual void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Graphics.Rect previouslyFocusedRect)
        {
        }

        public void SetBackgroundResource(int resid) => Background = resid;

        public void SetBackgroundColor(Graphics.Color color) => Background = color;
    }

    public class ViewGroup : View
    {
        private readonly List<View> m_oChildren = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => m_oChildren.Count;

        public View GetChildAt(int index) => index >= 0 && index < m_oChildren.Count ? m_oChildren[index] : null;

        public void AddView(View child)
        {
            // A child that already has a parent is moved here, where Android throws.
            child.Parent?.m_oChildren.Remove(child);
            child.Parent = this;
            m_oChildren.Add(child);
        }

        public void RemoveAllViews()
        {
            m_oChildren.ForEach(c => c.Parent = null);
            m_oChildren.Clear();
        }

        internal override View Find(int id) => base.Find(id) ?? m_oChildren.Select(c => c.Find(id)).FirstOrDefault(v => v != null);
    }

    public interface IMenuItem
    {
        int ItemId { get; }

        string Title { get; }
    }

    public interface IMenu
    {
        int Size();

        IMenuItem GetItem(int index);
    }

    /// <summary>An options menu: the items the activity and its fragments inflated into it.</summary>
    internal class Menu : Java.Lang.Object, IMenu
    {
        private readonly List<IMenuItem> m_oItems = new List<IMenuItem>();

        public int Size() => m_oItems.Count;

        public IMenuItem GetItem(int index) => m_oItems[index];

        public void Add(int id, string title) => m_oItems.Add(new MenuItem { ItemId = id, Title = title });

        private class MenuItem : Java.Lang.Object, IMenuItem
        {
            public int ItemId { get; set; }

            public string Title { get; set; }
        }
    }

    /// <summary>Adds the items of menu/name.xml (android:id, android:title) to a menu.</summary>
    public class MenuInflater : Java.Lang.Object
    {
        public void Inflate(int menuRes, IMenu menu)
        {
            foreach (var oItem in ResourceTable.Xml("menu", ResourceTable.Name("Menu", menuRes)).Descendants("item"))
            {
                ((Menu)menu).Add(LayoutInflater.ResolveId(LayoutInflater.Attribute(oItem, "id")), LayoutInflater.ResolveText(LayoutInflater.Attribute(oItem, "title")));
            }
        }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Go = 2,
    }

    public class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Java.Lang.Object windowToken, int flags) => true;
    }
}
