// Stand-in for Android.Widget of Xamarin.Android: widgets that keep their state (text, checked, selection, adapter) and raise their events when performed.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android
{
    /// <summary>The platform's own resource ids (values are this stand-in's).</summary>
    public static class Resource
    {
        public static class Attribute
        {
            public const int EditTextStyle = 0x01000001;
        }

        public static class Id
        {
            public const int Content = 0x01000101;
            public const int Message = 0x01000102;
            public const int Text1 = 0x01000103;
        }

        public static class Layout
        {
            public const int SimpleListItem1 = 0x01000201;
            public const int SimpleSpinnerDropDownItem = 0x01000202;
        }
    }
}

namespace Android.Widget
{
    public class TextView : View
    {
        private string m_sText = "";
        private readonly List<ITextWatcher> m_oWatchers = new List<ITextWatcher>();
        private IInputFilter[] m_oFilters = new IInputFilter[0];

        public TextView(Context context) : base(context)
        {
        }

        /// <summary>Setting the text runs the input filters, then the text watchers.</summary>
        public string Text
        {
            get => m_sText;
            set
            {
                string sOld = m_sText;
                string sNew = value ?? "";
                foreach (var oFilter in m_oFilters.OfType<InputFilterLengthFilter>())
                {
                    sNew = sNew.Length > oFilter.Max ? sNew.Substring(0, oFilter.Max) : sNew;
                }
                var oWatchers = m_oWatchers.ToList();
                oWatchers.ForEach(w => w.BeforeTextChanged(new Java.Lang.CharSequence(sOld), 0, sOld.Length, sNew.Length));
                m_sText = sNew;
                oWatchers.ForEach(w => w.OnTextChanged(new Java.Lang.CharSequence(sNew), 0, sOld.Length, sNew.Length));
                oWatchers.ForEach(w => w.AfterTextChanged(new Java.Lang.CharSequence(sNew)));
            }
        }

        public string Hint { get; set; }

        public InputTypes InputType { get; set; }

        public Text.Method.IMovementMethod MovementMethod { get; set; }

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(ImeAction actionId)
            {
                ActionId = actionId;
            }

            public ImeAction ActionId { get; }

            public bool Handled { get; set; }
        }

        /// <summary>The keyboard's action key (e.g. Go) pressed in this field.</summary>
        public void OnEditorAction(ImeAction actionCode) => EditorAction?.Invoke(this, new EditorActionEventArgs(actionCode));

        public void AddTextChangedListener(ITextWatcher watcher) => m_oWatchers.Add(watcher);

        public void RemoveTextChangedListener(ITextWatcher watcher) => m_oWatchers.Remove(watcher);

        public void SetFilters(IInputFilter[] filters) => m_oFilters = filters;
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }

        public EditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context)
        {
        }

        public int SelectionStart { get; private set; }

        /// <summary>
        /// The index is stored unchecked, where Android throws for a position outside the text.
        /// </summary>
        public void SetSelection(int index) => SelectionStart = index;
    }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max)
        {
            Max = max;
        }

        internal int Max { get; }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    /// <summary>A tap toggles the check, then the click handlers run.</summary>
    public abstract class CompoundButton : Button
    {
        private bool m_bChecked;

        protected CompoundButton(Context context) : base(context)
        {
        }

        public virtual bool Checked
        {
            get => m_bChecked;
            set => m_bChecked = value;
        }

        public virtual void Toggle() => Checked = !Checked;

        public override bool PerformClick()
        {
            if (Enabled)
            {
                Toggle();
            }
            return base.PerformClick();
        }
    }

    public class Switch : CompoundButton
    {
        public Switch(Context context) : base(context)
        {
        }
    }

    /// <summary>Checking one radio button of a RadioGroup unchecks the others; a tap only checks.</summary>
    public class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context)
        {
        }

        public override bool Checked
        {
            get => base.Checked;
            set
            {
                base.Checked = value;
                for (int i = 0; value && Parent is RadioGroup && i < Parent.ChildCount; i++)
                {
                    if (Parent.GetChildAt(i) is RadioButton oOther && oOther != this)
                    {
                        oOther.Checked = false;
                    }
                }
            }
        }

        public override void Toggle() => Checked = true;
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        /// <summary>The drawable resource shown, or 0 when a bitmap is shown.</summary>
        public int ImageResource { get; private set; }

        public Graphics.Bitmap Bitmap { get; private set; }

        public void SetImageResource(int resId)
        {
            ImageResource = resId;
            Bitmap = null;
        }

        public void SetImageBitmap(Graphics.Bitmap bm)
        {
            ImageResource = 0;
            Bitmap = bm;
        }
    }

    public class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context)
        {
        }

        /// <summary>
        /// Stored as given, not clamped to a range as in Android.
        /// </summary>
        public int Progress { get; set; }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }
    }

    public class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context)
        {
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }
    }

    /// <summary>
    /// Shows its adapter's items as children (built with GetView, rebuilt on NotifyDataSetChanged).
    /// SetSelection raises ItemSelected on the UI thread once the selection has changed, as a layout pass would.
    /// </summary>
    public abstract class AdapterView : ViewGroup
    {
        private BaseAdapter m_oAdapter;
        private int m_iSelected = -1;
        private int m_iNotified = -1;
        private bool m_bNotifying;

        protected AdapterView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter
        {
            get => m_oAdapter;
            set
            {
                m_oAdapter?.Views.Remove(this);
                m_oAdapter = value;
                m_oAdapter?.Views.Add(this);
                m_iSelected = m_iNotified = -1;
                Refresh();
                OnAdapterChanged();
            }
        }

        public int Count => m_oAdapter?.Count ?? 0;

        public int SelectedItemPosition => m_iSelected;

        public long SelectedItemId => m_iSelected >= 0 && m_iSelected < Count ? m_oAdapter.GetItemId(m_iSelected) : long.MinValue;

        public event EventHandler<ItemClickEventArgs> ItemClick;

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }

        public class ItemSelectedEventArgs : ItemClickEventArgs
        {
            public ItemSelectedEventArgs(int position) : base(position)
            {
            }
        }

        internal virtual void OnAdapterChanged()
        {
        }

        internal void Refresh()
        {
            // Builds a view for every item at once and never passes a recycled view, whereas
            // Android's list views create only the visible rows and reuse them.
            RemoveAllViews();
            for (int i = 0; i < Count; i++)
            {
                AddView(m_oAdapter.GetView(i, null, this));
            }
        }

        /// <summary>A tap on the item at the position.</summary>
        public bool PerformItemClick(int position)
        {
            if (position < 0 || position >= Count)
            {
                return false;
            }
            ItemClick?.Invoke(this, new ItemClickEventArgs(position));
            return ItemClick != null;
        }

        public void SetSelection(int position)
        {
            m_iSelected = position;
            if (!m_bNotifying)
            {
                m_bNotifying = true;
                App.ActivityHost.Post(NotifySelected);
            }
        }

        private void NotifySelected()
        {
            m_bNotifying = false;
            if (m_iSelected >= 0 && m_iSelected < Count && m_iSelected != m_iNotified)
            {
                m_iNotified = m_iSelected;
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(m_iSelected));
            }
        }
    }

    public abstract class AbsListView : AdapterView
    {
        protected AbsListView(Context context) : base(context)
        {
        }

        public interface IOnScrollListener
        {
        }

        /// <summary>
        /// The listener is dropped, so no scroll callbacks ever run.
        /// </summary>
        public void SetOnScrollListener(IOnScrollListener l)
        {
        }
    }

    public class ListView : AbsListView
    {
        public ListView(Context context) : base(context)
        {
        }

        public void SetAdapter(BaseAdapter adapter) => Adapter = adapter;
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context)
        {
        }
    }

    /// <summary>A new adapter selects its first item.</summary>
    public class Spinner : AdapterView
    {
        public Spinner(Context context) : base(context)
        {
        }

        internal override void OnAdapterChanged()
        {
            if (Count > 0)
            {
                SetSelection(0);
            }
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        internal List<AdapterView> Views { get; } = new List<AdapterView>();

        public abstract int Count { get; }

        public virtual int ViewTypeCount => 1;

        public abstract Java.Lang.Object GetItem(int position);

        public abstract long GetItemId(int position);

        public virtual int GetItemViewType(int position) => 0;

        public abstract View GetView(int position, View convertView, ViewGroup parent);

        /// <summary>
        /// Rebuilds the views of every attached adapter view at once, not on a later layout pass.
        /// </summary>
        public void NotifyDataSetChanged() => Views.ToList().ForEach(v => v.Refresh());
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }

        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    /// <summary>Binds each item's values (by key) to the views (by id) of the item layout: text to a TextView, a resource id to an ImageView.</summary>
    public class SimpleAdapter : BaseAdapter
    {
        private readonly Context m_oContext;
        private readonly IList<IDictionary<string, object>> m_oData;
        private readonly int m_iResource;
        private readonly string[] m_sFrom;
        private readonly int[] m_iTo;

        public SimpleAdapter(Context context, IList<IDictionary<string, object>> data, int resource, string[] from, int[] to)
        {
            m_oContext = context;
            m_oData = data;
            m_iResource = resource;
            m_sFrom = from;
            m_iTo = to;
        }

        public override int Count => m_oData.Count;

        /// <summary>
        /// Always null, where Android's SimpleAdapter returns the item's map.
        /// </summary>
        public override Java.Lang.Object GetItem(int position) => null;

        public override long GetItemId(int position) => position;

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View oView = convertView ?? LayoutInflater.From(m_oContext).Inflate(m_iResource, parent, false);
            for (int i = 0; i < m_iTo.Length; i++)
            {
                m_oData[position].TryGetValue(m_sFrom[i], out object oValue);
                View oTarget = oView.FindViewById(m_iTo[i]);
                // A switch or other check box is a TextView here, so it gets the value's text
                // rather than a check. An ImageView takes only an int resource id, where Android
                // also accepts a string.
                if (oTarget is TextView oText)
                {
                    oText.Text = oValue?.ToString();
                }
                else if (oTarget is ImageView oImage && oValue is int iResource)
                {
                    oImage.SetImageResource(iResource);
                }
            }
            return oView;
        }
    }
}
