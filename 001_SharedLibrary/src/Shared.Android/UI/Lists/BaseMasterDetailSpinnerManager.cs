/*
 * Extends the spinner manager to a linked pair of spinners. The master side reuses the base Data
 * and Spinner under new names, and the detail side has its own list and spinner. The single-value
 * Populate throws, so callers use Populate(T, U), which returns false here unless a subclass
 * overrides it.
 */
using System;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using Android.App;
using static Android.Widget.AdapterView;
using Android.Support.V4.App;
using System.Threading.Tasks;
using BririDex.Shared.Core.Utilities;

namespace BririDex.Shared.Droid.UI.Lists
{
    public class BaseMasterDetailSpinnerManager<T, U> : Lists.BaseSpinnerManager<T>
    {
        /// <summary>
        /// Both properties alias the base members, so the inherited GetSelected and SetSelected
        /// always act on the master spinner.
        /// </summary>
        protected List<T> MasterData { get { return (Data); } set { Data = value; } }
        protected Spinner MasterSpinner { get { return (Spinner); } set { Spinner = value; } }

        protected List<U> DetailData { get; set; }
        protected Spinner DetailSpinner { get; set; }

        public BaseMasterDetailSpinnerManager(FragmentActivity oActivity, Spinner oMasterSpinner, Spinner oDetailSpinner) : base(oActivity, oMasterSpinner)
        {
            DetailSpinner = oDetailSpinner;
        }

        public virtual T GetMasterSelected()
        {
            return(GetSelected());
        }

        public virtual U GetDetailSelected()
        {
            // Uses the same index lookup as the master, so the detail spinner's item ids must also
            // equal positions in DetailData.
            return (GetSelected(DetailData, DetailSpinner));
        }

        public virtual void ResetSelected()
        {
            SetMasterSelected(0);
        }

        /// <summary>
        /// Indexes at or beyond the spinner's item count are ignored; with 3 items, index 3 does
        /// nothing.
        /// </summary>
        public virtual void SetMasterSelected(int index)
        {
            if(MasterSpinner.Count > index)
            {
                MasterSpinner.SetSelection(index);
            }
        }

        public override async Task<bool> Populate(T oMatch)
        {
            // Throws NotSupportedException to push callers to the two-value overload, which sets
            // master and detail together.
            throw new NotSupportedException("[BaseMasterDetailSpinnerManager:Populate] Populate(T) not supported.  Use Populate(T,U) instead.");
        }

        public virtual async Task<bool> Populate(T oMasterMatch, U oDetailMatch)
        {
            return (false);
        }
    }
}
