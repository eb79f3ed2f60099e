/*
 * Shows the main menu as a list: one row per lot of the current session with its waiting and
 * violation counts, followed by fixed rows for App Alerts, App Events and Log Out.
 * UfInitializeForm creates the adapter with an empty list and maps each tapped position onto
 * LotList. UfPopulateForm loads the lots and replaces the adapter data. Taps stay correct because
 * LotList and the rows are rebuilt together in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI.Lists;

using TinyIoC;

using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Droid.UI.AppAlerts;
using QuameFen.Shared.Droid.UI.AppEvents;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.Logout;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;

namespace QuameFen.Shared.Droid.UI.Main
{
    public class RangerMainFragment : BaseFragment
    {

        

        // ==================================================
        #region List Items

        public class MainListItem
        {
            public int Id { get; set; }
            public int ImageId1 { get; set; }
            public string Line1 { get; set; }
            public string Line2 { get; set; }

            // -------------------------------------------------
            public override string ToString()
            {
                // Used by the adapter's trace of each populated item.
                return StringUtilities.GetProperties(this);
            }
        }

        public class MainListAdapter : BaseListCollectionAdapter<MainListItem>
        {
            /// <summary>
            /// Every row reports the same layout resource as its view type, so all rows share one
            /// layout.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                return global::Shared.Droid.Resource.Layout.ranger_main_fragment_list_listitem;
            }

            /// <summary>
            /// Fills the row view it is given from the item at iPosition; a null item leaves the
            /// view unchanged.
            /// </summary>
            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {

                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] iPosition=" + iPosition);

                MainListItem oItem = this[iPosition];

                if (oItem != null)
                {
                    Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] oItem=" + oItem);

                    ImageView oImageView1 = oView.FindViewById<ImageView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_image1);
                    if (oImageView1 != null)
                    {
                        // The Log Out row never sets ImageId1, so 0 is passed for it.
                        oImageView1.SetImageResource(oItem.ImageId1);
                    }

                    TextView oTextViewLine1 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_text_line1);
                    if (oTextViewLine1 != null)
                    {
                        oTextViewLine1.Text = oItem.Line1.ForceString();
                    }
                    TextView oTextViewLine2 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.main_fragment_item_listitem_text_line2);
                    if (oTextViewLine2 != null)
                    {
                        oTextViewLine2.Text = oItem.Line2.ForceString();
                    }
                }

                Logger.Trace("[RangerMainFragment:MainListAdapter:PopulateView] Done");

                return oView;
            }
        }

        #endregion
        // ==================================================



        // **************************************************
        #region Screen Change Handlers

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerMainFragment:UfPrepareForm]");

            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_main_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View oView, Bundle oBundle)
        {
            Logger.Trace("[RangerMainFragment:UfInitializeForm]");

            ListView oListView = oView.FindViewById<ListView>(global::Shared.Droid.Resource.Id.ranger_main_fragment_list);
            // The adapter starts with an empty list; rows appear only after UfPopulateForm
            // replaces the data.
            ListAdapter = new MainListAdapter() { AdapterContext = Activity, AdapterData = new List<MainListItem>() };
            oListView.Adapter = ListAdapter;
            oListView.ItemClick += async (sender, e) =>
            {
                if (!EventLimiter.IsEventTooSoon(oListView))
                {
                    Logger.Trace("[RangerMainFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
                    // Positions map as follows: 0 to Count-1 are lots, Count is alerts, Count+1 is
                    // events, and anything higher is Log Out. For example, with 3 lots, positions
                    // 0–2 open a lot, 3 alerts, 4 events and 5 Log Out.
                    if (e.Position < LotList.Count)
                    {
                        // The chosen lot is stored first, and the category screen starts only
                        // after the await completes.
                        await new PatrolModel().SetSelectedPatrolAndLot(LotList[e.Position].CompanyLotID);
                        Activity.StartActivity(typeof(PrivateProperty.LotDetail.RangerCategoryActivity));
                    }
                    else if (e.Position == LotList.Count)
                    {
                        Activity.StartActivity(typeof(RangerAppAlertsActivity));
                    }
                    else if (e.Position == LotList.Count + 1)
                    {
                        Activity.StartActivity(typeof(RangerAppEventsActivity));
                    }
                    else
                    {
                        Activity.StartActivity(typeof(RangerLogoutActivity));
                    }
                }
            };
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerMainFragment:UfPopulateForm]");

            // The session's lots with their waiting counts, the app's alerts and events, then Log Out
            PropertyModel oPropertyModel = new PropertyModel();
            // Lot counts are listed before the lots are read. A null result becomes an empty list,
            // so only the three fixed rows show.
            await oPropertyModel.ListLotCountsBySession();
            LotList = await oPropertyModel.GetLots() ?? new List<Lot>();

            // Id is the row position, and the fixed rows continue the sequence: with 2 lots, App
            // Alerts is 2, App Events is 3 and Log Out is 4.
            List<MainListItem> oItems = LotList.Select((oLot, i) => new MainListItem()
            {
                Id = i,
                ImageId1 = global::Shared.Droid.Resource.Drawable.ic_action_view_as_list,
                Line1 = oLot.Name,
                Line2 = oLot.SummaryCountWaiting + " waiting, " + oLot.SummaryCountViolation + " violations"
            }).ToList();
            oItems.Add(new MainListItem() { Id = oItems.Count, ImageId1 = global::Shared.Droid.Resource.Drawable.ic_action_view_as_list, Line1 = "App Alerts", Line2 = "Alerts raised on this device" });
            oItems.Add(new MainListItem() { Id = oItems.Count, ImageId1 = global::Shared.Droid.Resource.Drawable.ic_action_view_as_list, Line1 = "App Events", Line2 = "Events logged on this device" });
            oItems.Add(new MainListItem() { Id = oItems.Count, Line1 = "Log Out", Line2 = "End the session" });

            ListAdapter.AdapterData = oItems;
            // Without this notification the ListView keeps drawing the old rows.
            ListAdapter.NotifyDataSetChanged();
            Logger.Trace("[RangerMainFragment:UfPopulateForm] LotList.Count=" + LotList.Count);
        }

        protected List<Lot> LotList { get; set; } = new List<Lot>();

        protected MainListAdapter ListAdapter { get; set; }

        #endregion
        // --------------------------------------------------


    }
}
