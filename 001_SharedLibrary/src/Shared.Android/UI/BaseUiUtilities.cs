/*
 * Helper methods that read and write widget values found by resource id under a root view. Each
 * lookup uses FindViewById; when no view has that id, getters return the caller's default and
 * setters return false instead of throwing. The class also clears every EditText under a view
 * tree, places the cursor, requests focus and hides the soft keyboard.
 */
using Android.App;
using Android.Widget;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Content.PM;
using Java.Lang;
using Android.Views.InputMethods;

namespace BririDex.Shared.Droid.UI
{
    public class BaseUiUtilities
    {
        public BaseUiUtilities()
        {
            Core.Diagnostics.Logger.Trace("[BaseUiUtilities:BaseUiUtilities]");
        }

        /// <summary>
        /// Returns sDefault when no TextView with that id exists under the root; an empty view
        /// returns its empty text, not the default.
        /// </summary>
        public string GetTextViewValue(View oRootView, int iResourceID, string sDefault)
        {
            string sResult = sDefault;

            TextView oTextView = oRootView.FindViewById<TextView>(iResourceID);
            if (oTextView != null)
            {
                sResult = oTextView.Text;
            }

            return sResult;
        }

        /// <summary>
        /// EditText is a TextView, so this finds both; for an EditText it also moves the cursor to
        /// the start, or to the end when bCursorAtEnd is true.
        /// </summary>
        public bool SetTextViewValue(View oRootView, int iResourceID, string sValue, bool bCursorAtEnd = false)
        {
            bool bSuccess = false;

            var oTextView = oRootView.FindViewById<TextView>(iResourceID);
            if (oTextView != null)
            {
                oTextView.Text = sValue;

                if (oTextView is EditText)
                {
                    SetEditTextCursorPosition((EditText)oTextView, bCursorAtEnd);
                }

                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Walks the tree depth first: it empties each direct EditText and recurses into nested
        /// ViewGroups, adding up how many were cleared. A null root gives 0. Example: a root with
        /// one EditText and a LinearLayout holding two EditTexts returns 1 + 2 = 3.
        /// </summary>
        public int ClearEditTextValues(ViewGroup oRootView)
        {
            int iResult = 0;
            if(oRootView != null)
            {
                for(int i=0; i<oRootView.ChildCount; i++)
                {
                    View oChild = oRootView.GetChildAt(i);
                    if(oChild != null)
                    {
                        if(oChild is EditText)
                        {
                            ((EditText)oChild).Text = "";
                            iResult++;
                        }
                        else if(oChild is ViewGroup)
                        {
                            iResult += ClearEditTextValues((ViewGroup)oChild);
                        }
                    }
                }
            }

            return iResult;
        }

        public bool SetEditTextCursorPosition(View oRootView, int iResourceID, bool bCursorAtEnd = false)
        {
            var oEditText = oRootView.FindViewById<EditText>(iResourceID);

            return SetEditTextCursorPosition(oEditText, bCursorAtEnd);
        }

        public bool SetEditTextCursorPosition(EditText oEditText, bool bCursorAtEnd = false)
        {
            bool bSuccess = false;

            if (oEditText != null)
            {
                // Index 0 puts the cursor before the first character; Text.Length puts it after
                // the last, for example 3 for "abc".
                oEditText.SetSelection((bCursorAtEnd ? oEditText.Text.Length : 0));
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// True means the view was found; the result of RequestFocus is not checked, so focus may
        /// still have been refused.
        /// </summary>
        public bool SetFocus(View oRootView, int iResourceID)
        {
            bool bSuccess = false;

            var oView = oRootView.FindViewById<View>(iResourceID);
            if (oView != null)
            {
                oView.RequestFocus();
                bSuccess = true;
            }

            return bSuccess;
        }

        public bool GetSwitchValue(View oRootView, int iResourceID, bool bDefault)
        {
            bool bResult = bDefault;

            Android.Widget.Switch oSwitch = oRootView.FindViewById<Android.Widget.Switch>(iResourceID);
            if(oSwitch != null)
            {
                bResult = oSwitch.Checked;
            }

            return bResult;
        }

        /// <summary>
        /// Enabled is always set to !bDisabled, so calling without the flag re-enables a switch
        /// that was disabled earlier.
        /// </summary>
        public bool SetSwitchValue(View oRootView, int iResourceID, bool bValue, bool bDisabled = false)
        {
            bool bSuccess = false;

            var oSwitch = oRootView.FindViewById<Android.Widget.Switch>(iResourceID);
            if (oSwitch != null)
            {
                oSwitch.Checked = bValue;
                oSwitch.Enabled = !bDisabled;
                bSuccess = true;
            }

            return bSuccess;
        }

        /// <summary>
        /// Needs a focused view for its window token. It returns false when there is no activity or
        /// nothing has focus; otherwise it clears focus and returns what HideSoftInputFromWindow
        /// reports.
        /// </summary>
        public bool HideKeyboard(Activity oActivity)
        {
            bool bSuccess = false;

            if (oActivity != null)
            {
                View oView = oActivity.CurrentFocus;
                if (oView != null)
                {
                    oView.ClearFocus();
                    InputMethodManager oManager = (InputMethodManager)oActivity.GetSystemService(Context.InputMethodService);
                    bSuccess = oManager.HideSoftInputFromWindow(oView.WindowToken, 0);
                }
            }

            return bSuccess;
        }
    }
}
