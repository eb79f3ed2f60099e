/*
 * Turns storage job summaries into rows of a ListView in the activity, using a SimpleAdapter over
 * a list of key/value maps. CreateListItem packs one summary's image, time and three text lines
 * under five fixed keys, and PopulateList maps those keys onto the row layout's view ids. The key
 * array and the view-id array must stay in the same order, since SimpleAdapter pairs them by
 * position.
 */
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.Common
{
    using Android.App;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Widget;
    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;
    using QuameFen.Shared.Core.Models.Types;
    using System.Collections.Generic;

    public class RangerSharedStorageJobSummaryFormatter
    {
        /// <summary>
        /// The same constants feed CreateListItem and the adapter's key array, so the two stay in
        /// step.
        /// </summary>
        protected const string LIST_ADAPTER_IMAGE = "img";
        protected const string LIST_ADAPTER_TIME = "time";
        protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
        protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";
        protected const string LIST_ADAPTER_TEXT_LINE_3 = "txt3";

        //
        // Properties...
        //
        public Activity Activity { get; set; }

        //
        // Public...
        //
        public RangerSharedStorageJobSummaryFormatter(Activity oActivity)
        {
            Logger.Trace("[SharedStorageJobSummaryFormatter:SharedStorageJobSummaryFormatter]");
            this.Activity = oActivity;
        }

        //
        // Protected...
        //
        protected IDictionary<string, object> CreateListItem(int iImageResource, string sTime, string sLine1, string sLine2, string sLine3)
        {
            // Built as a JavaDictionary so the Java-side SimpleAdapter can read it.
            JavaDictionary<string, object> oListItemMap = new JavaDictionary<string, object>();
            // The image is stored as a drawable resource id, which SimpleAdapter binds to an
            // ImageView.
            oListItemMap.Add(LIST_ADAPTER_IMAGE, iImageResource);
            oListItemMap.Add(LIST_ADAPTER_TIME, sTime);
            oListItemMap.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
            oListItemMap.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);
            oListItemMap.Add(LIST_ADAPTER_TEXT_LINE_3, sLine3);

            return oListItemMap;
        }

        //
        // Public...
        //

        public bool PopulateList(List<StorageJobSummary> oItems, int iListViewResourceId)
        {
            bool bSuccess = false;

            using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
            {
                // Build the list (ListData)...
                if (oItems != null)
                {
                    foreach (StorageJobSummary oStorageJobSummary in oItems)
                    {
                        // Every row uses the same grey sedan drawable; the time column is the
                        // elapsed days with no decimals plus " Days", e.g. 12 becomes "12 Days".
                        oData.Add(
                            CreateListItem(Resource.Drawable.vehicle_sedan_grey,
                                                oStorageJobSummary.StorageElapsedDays.ToString("0") + " Days",
                                                oStorageJobSummary.GetFormattedDescription(),
                                                oStorageJobSummary.GetFormattedDetail(),
                                                oStorageJobSummary.GetFormattedLot())
                                                );
                    }
                }

                Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] oData=" + oData.ToString());

                // Populate the list...
                SimpleAdapter oAdapter = new SimpleAdapter(Activity,           // The Current Context
                                                                oData,         // The Data
                                                                Resource.Layout.ranger_shared_storagejobsummary_listitem,       // The Layout Of Every Row
                                                                new string[] {LIST_ADAPTER_IMAGE, LIST_ADAPTER_TIME, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2, LIST_ADAPTER_TEXT_LINE_3, },     // Keys Used To Retrieve The Data
                                                                new int[] { Resource.Id.shared_storagejobsummary_listitem_image1, Resource.Id.shared_storagejobsummary_listitem_time, Resource.Id.shared_storagejobsummary_listitem_text_line1, Resource.Id.shared_storagejobsummary_listitem_text_line2, Resource.Id.shared_storagejobsummary_listitem_text_line3 }
                                                                );

                // Found by the id the caller passes, so the same formatter serves any screen
                // holding such a list.
                ListView oListView = Activity.FindViewById<ListView>(iListViewResourceId);
                if (oListView != null)
                {
                    Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] Set Adapater");
                    oListView.Adapter = oAdapter;
                    // The method returns false only when the ListView is not found in the
                    // activity.
                    bSuccess = true;
                }
                else
                {
                    Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] ERROR - List not found!");
                }
            }

            Logger.Trace("[SharedStorageJobSummaryFormatter:PopulateList] bSuccess=" + bSuccess);

            return bSuccess;
        }
    }
}
