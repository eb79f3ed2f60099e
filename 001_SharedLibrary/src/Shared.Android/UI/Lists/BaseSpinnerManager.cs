/*
 * Links a Spinner to a list of values by treating the spinner's selected item id as an index into
 * Data. FindMatch returns -1 and Populate returns true here, and subclasses override them.
 * SetSelected depends on FindMatch, so in this base class it never changes the selection.
 */
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.App;
using static Android.Widget.AdapterView;
using Android.Support.V4.App;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
    public class BaseSpinnerManager <T>
    {
        protected FragmentActivity Activity { get; private set; }
        protected List<T> Data { get; set; }
        protected Spinner Spinner { get; set; }

        public BaseSpinnerManager(FragmentActivity oActivity, Spinner oSpinner)
        {
            Activity = oActivity;
            Spinner = oSpinner;
        }

        public virtual T GetSelected()
        {
            return GetSelected(Data, Spinner);
        }

        /// <summary>
        /// Returns the list element at SelectedItemId when that id is zero or more and less than
        /// the list count; otherwise it returns default(V). Example: an id of 2 with 3 items gives
        /// the third item, and a negative id gives default. This relies on the adapter using
        /// positions as ids.
        /// </summary>
        protected virtual V GetSelected<V>(List<V> oList, Spinner oSpinner)
        {
            V oResult = default(V);
            long lSelected = oSpinner.SelectedItemId;
            Core.Diagnostics.Logger.Trace("[BaseSpinnerManager:GetSelected] lSelected=" + lSelected);
            if ((oList != null) && (lSelected >= 0) && (oList.Count > lSelected))
            {
                oResult = oList[(int)lSelected];
            }

            Core.Diagnostics.Logger.Trace("[BaseSpinnerManager:GetSelected] oResult=" + oResult.ForceString());

            return oResult;
        }

        /// <summary>
        /// Succeeds only when FindMatch returns an index of 0 or more; with the base FindMatch,
        /// which returns -1, it returns false.
        /// </summary>
        public virtual bool SetSelected(T oMatch)
        {
            bool bSuccess = false;

            int iIndex = FindMatch(oMatch);
            Core.Diagnostics.Logger.Trace("[BaseSpinnerManager:SetSelected] iMatchIndex=" + iIndex);
            if (iIndex >= 0)
            {
                Spinner.SetSelection(iIndex);
                bSuccess = true;
            }

            Core.Diagnostics.Logger.Trace("[BaseSpinnerManager:SetSelected] bSuccess=" + bSuccess);

            return (bSuccess);
        }

        protected virtual int FindMatch(T oMatch)
        {
            return (-1);
        }

        public virtual async System.Threading.Tasks.Task<bool> Populate(T oMatch = default(T))
        {
            return (true);
        }
    }
}
