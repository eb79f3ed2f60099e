/*
 * A generic list adapter over AdapterData. Each row is inflated from the platform
 * simple_list_item_1 layout, and Text1 is filled with the item's ForceString. Subclasses override
 * PopulateView to fill rows differently. AdapterContext must be set before the list asks for a
 * view, since inflation goes through its LayoutInflater. A null AdapterData counts as an empty
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BririDex.Shared.Core.Utilities;
using Android.Views;
using Android.Widget;
using Android.App;
using static Android.Widget.AdapterView;
using Android.Support.V4.App;

namespace BririDex.Shared.Droid.UI.Lists
{
    public class BaseListCollectionAdapter <T> : Android.Widget.BaseAdapter<T>
    {
        public List<T> AdapterData { get; set; }
        public FragmentActivity AdapterContext { get; set; }

        public BaseListCollectionAdapter()
        {
            Core.Diagnostics.Logger.Trace("[BaseListCollectionAdapter:BaseListCollectionAdapter]");
        }

        /// <summary>
        /// The row position is used as the item id; BaseSpinnerManager relies on this when it turns
        /// SelectedItemId back into a list index.
        /// </summary>
        public override long GetItemId(int iPosition)
        {
            return iPosition;
        }

        public override int ViewTypeCount
        {
            get
            {
                return (1);
            }
        }

        /// <summary>
        /// The value returned here is a layout resource id, and GetView inflates that same id for
        /// new rows.
        /// </summary>
        public override int GetItemViewType(int position)
        {
            return(Android.Resource.Layout.SimpleListItem1);
        }

        public override int Count
        {
            get
            {
                if(AdapterData == null)
                {
                    return (0);
                }

                return (AdapterData.Count);
            }
        }

        /// <summary>
        /// Returns default(T) when AdapterData is null or iPosition is past the end.
        /// </summary>
        public override T this[int iPosition]
        {
            get
            {
                if((AdapterData != null) && (AdapterData.Count > iPosition))
                {
                    return(AdapterData[iPosition]);
                }

                return(default(T));
            }
        }

        public override View GetView(int iPosition, View convertView, ViewGroup parent)
        {
            Core.Diagnostics.Logger.Trace("[BaseListCollectionAdapter:GetView]");
            View oView = convertView;
            if (oView == null)
            {
                // Inflates only when there is no recycled view; reused views are passed to
                // PopulateView as they are and overwritten.
                oView = ((Activity)AdapterContext).LayoutInflater.Inflate(GetItemViewType(iPosition), null);
            }

            return PopulateView(iPosition, oView, parent);
        }

        public virtual View PopulateView(int iPosition, View oView, ViewGroup parent)
        {
            Core.Diagnostics.Logger.Trace("[BaseListCollectionAdapter:PopulateView] m_oItems[iPosition]=" + this[iPosition].ForceString());

            var oText1 = oView.FindViewById<TextView>(Android.Resource.Id.Text1);
            if (oText1 != null)
            {
                oText1.Text = this[iPosition].ForceString();
            }

            Core.Diagnostics.Logger.Trace("[BaseListCollectionAdapter:PopulateView] Done");

            return (oView);
        }
    }
}
