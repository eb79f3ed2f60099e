/*
 * Shows typed amounts with comma thousands separators and at most two decimal places.
 * CurrencyEditText sets decimal-number input and a MAX_LENGTH length filter, and attaches its
 * CurrencyTextWatcher only while it has focus. After each edit, the watcher strips the prefix and
 * commas and reformats the number with BigDecimal and DecimalFormat. If the result is too long, it
 * falls back to the text from before the edit, and it writes the text back while detached from the
 * field.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Math = System.Math;

namespace Shared.Droid.QuameFen.Shared.Droid.UI.Controls
{
    public class CurrencyEditText : EditText
    {
        public const string prefix = "";
        public const int MAX_LENGTH = 10;
        public const int MAX_DECIMAL = 2;

        public CurrencyTextWatcher mCurrencyTextWatcher;

        public CurrencyEditText(Context context) : base(context)
        {
            Init();
        }

        /// <summary>
        /// Passes the platform EditText style as the default so instances inflated from XML keep
        /// standard edit-text styling.
        /// </summary>
        public CurrencyEditText(Context context, IAttributeSet attrs) : base(context, attrs, Android.Resource.Attribute.EditTextStyle)
        {
            Init();
        }

        public CurrencyEditText(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs, defStyleAttr)
        {
            Init();
        }

        protected void Init()
        {
            mCurrencyTextWatcher = new CurrencyTextWatcher(this, prefix);

            InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
            // Limits the text, separators included, to MAX_LENGTH characters.
            SetFilters(new IInputFilter[] { new InputFilterLengthFilter(MAX_LENGTH) });

        }

        /// <summary>
        /// Registers the watcher on focus and unregisters it on blur, so it is never added twice;
        /// an empty field gets the prefix on focus, and a prefix-only field is cleared on blur.
        /// </summary>
        protected override void OnFocusChanged(bool gainFocus, FocusSearchDirection direction, Rect previouslyFocusedRect)
        {
            base.OnFocusChanged(gainFocus, direction, previouslyFocusedRect);

            if (gainFocus)
            {
                AddTextChangedListener(mCurrencyTextWatcher);

                if (string.IsNullOrEmpty(this.Text))
                {
                    this.Text = prefix;
                }
            }
            else
            {
                RemoveTextChangedListener(mCurrencyTextWatcher);

                if (this.Text.Equals(prefix))
                {
                    this.Text = "";
                }
            }
        }
    }
    public class CurrencyTextWatcher : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private EditText mEditText;
        /// <summary>
        /// Text from before the current edit, restored when the formatted result is too long.
        /// </summary>
        private string prevString;
        private string prefix;
        public CurrencyTextWatcher() { }

        public CurrencyTextWatcher(EditText editText, string prefix)
        {
            this.mEditText = editText;
            this.prefix = prefix;
        }

        public void BeforeTextChanged(global::Java.Lang.ICharSequence s, int start, int count, int after)
        {
            prevString = s?.ToString();
        }

        public void OnTextChanged(global::Java.Lang.ICharSequence s, int start, int before, int count)
        {
        }

        public void AfterTextChanged(IEditable editable)
        {
            string str = editable.ToString();
            // Text shorter than the prefix means part of the prefix was deleted, so the prefix is
            // restored with the cursor after it.
            if (str.Length < prefix.Length)
            {
                mEditText.Text = prefix;
                mEditText.SetSelection(prefix.Length);
                return;
            }
            // Only the prefix remains, so there is no number to format.
            if (str.Equals(prefix))
            {
                return;
            }
            string v = str;

            if (!string.IsNullOrEmpty(prefix))
            {
                v = v.Replace(prefix, "");
            }

            // Commas from earlier formatting are removed so BigDecimal can parse the digits, e.g.
            // "1,2345" becomes "12345" and is reformatted as "12,345".
            v = v.Replace(",", "");
            string lastVal;
            if (v.Contains("."))
            {
                lastVal = formatDecimal(v);
            }
            else {
                lastVal = formatInteger(v);
            }

            // A formatted result longer than MAX_LENGTH is replaced by the text from before the
            // edit, which undoes that keystroke.
            if (lastVal.Length > CurrencyEditText.MAX_LENGTH && prevString != null)
            {
                lastVal = prevString;
            }

            // Detached during the write because setting Text fires AfterTextChanged again, which
            // would recurse; it is re-attached at the end.
            mEditText.RemoveTextChangedListener(this);
            mEditText.Text = lastVal;

            // Moves the cursor to the end, clamped to MAX_LENGTH.
            if (lastVal.Length <= CurrencyEditText.MAX_LENGTH)
            {
                mEditText.SetSelection(lastVal.Length);
            }
            else {
                mEditText.SetSelection(CurrencyEditText.MAX_LENGTH);
            }
            mEditText.AddTextChangedListener(this);
        }

        /// <summary>
        /// Uses US symbols so the grouping character is the comma that AfterTextChanged strips,
        /// e.g. "1234567" becomes "1,234,567".
        /// </summary>
        private string formatInteger(string str)
        {
            Java.Math.BigDecimal parsed = new Java.Math.BigDecimal(str);
            global::Java.Text.DecimalFormat formatter =
                    new global::Java.Text.DecimalFormat(
                            prefix + "#,###", new global::Java.Text.DecimalFormatSymbols(global::Java.Util.Locale.Us));
            return formatter.Format(parsed);
        }


        /// <summary>
        /// Keeps as many fraction digits as were typed, up to MAX_DECIMAL; e.g. "1234.567" uses
        /// pattern "#,###.00" and gives "1,234.56".
        /// </summary>
        private string formatDecimal(string str)
        {
            // A lone dot is returned directly because BigDecimal cannot parse it.
            if (str.Equals("."))
            {
                return prefix + ".";
            }

            global::Java.Math.BigDecimal parsed = new global::Java.Math.BigDecimal(str);
            // example pattern #,###.00
            global::Java.Text.DecimalFormat formatter =
                    new global::Java.Text.DecimalFormat(
                            prefix + "#,###." + getDecimalPattern(str), new global::Java.Text.DecimalFormatSymbols(global::Java.Util.Locale.Us));

            // Truncates rather than rounds, so an extra typed digit is dropped: 1.239 shows as
            // 1.23, not 1.24.
            formatter.RoundingMode = Java.Math.RoundingMode.Down;

            return formatter.Format(parsed);
        }

        private string getDecimalPattern(string str)
        {
            // Counts the digits after the dot: for "12.5" that is 4 - 1 - 2 = 1, giving "0"; for
            // "12." it is 0, giving an empty pattern.
            int decCount = str.Length - 1 - str.IndexOf(".");
            string decimalPattern = "";
            for (int i = 0; i < decCount && i < CurrencyEditText.MAX_DECIMAL; i++)
            {
                decimalPattern += "0";
            }
            return decimalPattern;
        }
    }
}
