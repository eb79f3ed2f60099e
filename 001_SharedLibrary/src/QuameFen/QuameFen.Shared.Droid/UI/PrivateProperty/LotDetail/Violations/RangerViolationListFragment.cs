/*
 * Lists violations in a ListView, using a ViewCoordinator to switch between a loading indicator
 * and the content. UfInitializeForm registers the view groups and wires the sort toggle button and
 * item clicks; UfPopulateForm reloads the violations from a new ViolationModel, sets a new
 * adapter, clears any selected violation and updates the toggle label. A toggle click flips the
 * stored sort order and then repopulates. An item click stores that violation as selected and
 * opens the violation detail activity. The action bar's add item opens the type returned by the
 * virtual GetAddActivity, and the nested adapter formats each row, using code tables for status
 * text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Configuration;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.UI.Common;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations
{
    public class RangerViolationListFragment : BririDex.Shared.Droid.UI.BaseFragment
    {
        /// <summary>
        /// What content to display on the screen
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }

        public RangerViolationListFragment() : 
            base()
        {
            Logger.Trace("[RangerViolationListFragment:ListFragment]");

            // The coordinator is created in the constructor so it exists before UfInitializeForm
            // registers its groups and navigation.
            ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerViolationListFragment:UfPrepareForm]");

            return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_violations_list_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerViolationListFragment:UfInitializeForm]");

            // Sets the "Loading" and "Please Wait..." labels on the indicator found within the
            // fragment's View; SetTopLabel returns the builder, so the calls can be chained.
            RangerActivityIndicatorBuilder oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View);
            oActivityIndicatorBuilder.SetTopLabel("Loading").SetBottomLabel("Please Wait...");

            // Associate what content goes with what view
            ViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)Activity
            };

            AndroidView oMainView = new AndroidView()
            {
                View = View.FindViewById(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_list)
            };

            AndroidView oToggleLayoutView = new AndroidView()
            {
                View = View.FindViewById(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_toggle_layout)
            };

            // The list and the toggle layout form a single Content group, so they appear and
            // disappear together.
            ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new List<IPlatformView>() { oMainView, oToggleLayoutView }, true));

            AndroidView oActivityView = new AndroidView()
            {
                View = View.FindViewById(Resource.Id.ranger_shared_activityindicator_main)
            };

            // The shared activity indicator is its own group; showing either group is how this
            // fragment switches between loading and content.
            ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, oActivityView));

            // Content is shown first, so the list area is visible before any populate runs.
            ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            // Toggle the sort order of the list when button is touched
            Button oButtonToggle = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_toggle_button);
            if (oButtonToggle != null) {
                // EventLimiter is asked about this button, so a click that comes too soon after
                // the previous one is dropped instead of toggling the order a second time.
                oButtonToggle.Click += async(sender, e) => {
                    if (!EventLimiter.IsEventTooSoon(oButtonToggle)) {
                        Logger.Trace("[RangerViolationListFragment:UfInitializeForm:Click] Toggle Clicked!");
                        ViolationModel oViolationModel = new ViolationModel();
                        // The order is flipped in the model before repopulating, so the reload
                        // reads the new order and the button label matches it.
                        await oViolationModel.ToggleViolationListSortOrder();
                        await UfPopulateForm();
                    }
                };
            }

            // Open the Violation's detail when an item is touched
            ListView oViolationList = View.FindViewById<ListView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_list);
            if (oViolationList != null) {
                // e.Position indexes the adapter set by the most recent UfPopulateForm; the cast
                // requires that adapter to be a ViolationListAdapter.
                oViolationList.ItemClick += async(sender, e) => {
                    if (!EventLimiter.IsEventTooSoon(oViolationList)) {
                        Logger.Trace("[RangerViolationListFragment:UfInitializeForm:ItemClick] Position=" + e.Position);
                        // The selection is awaited before the detail activity starts, so it has
                        // been stored before that screen opens.
                        await new ViolationModel().SetSelectedViolation(((ViolationListAdapter)oViolationList.Adapter)[e.Position]);
                        Activity.StartActivity(typeof(QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.RangerCategoryActivity));
                    }
                };
            }
        }

        public async override Task UfPopulateForm()
        {
            Logger.Trace("[RangerViolationListFragment:UfPopulateForm]");

            // The indicator stays visible through every awaited step, until Content is shown again
            // at the end.
            ViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

            // Get the Violations
            ViolationModel oViolationModel = new ViolationModel();
            // A new adapter is built over this list on every populate, replacing the previous
            // adapter rather than updating it.
            List<QuameFen.Shared.Core.Database.PrivateProperty.Violations.Violation> arViolations = await oViolationModel.GetViolations(true);

            // Set the adapter
            ListView oViolationList = View.FindViewById<ListView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_list);
            if (oViolationList != null) {
                oViolationList.Adapter = new ViolationListAdapter() {
                    AdapterData = arViolations,
                    AdapterContext = Activity
                };
            }

            // Make sure no Violation is selected
            await oViolationModel.ClearSelectedViolation();

            // The selection was cleared just above, so coming back to this list starts with
            // nothing selected. The label follows the stored order: ascending shows "SHOWING
            // OLDEST FIRST", and anything else shows "SHOWING NEWEST FIRST".
            Button oButtonToggle = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_toggle_button);
            if (oButtonToggle != null) {
                if (await oViolationModel.IsViolationListSortOrderAscending()) {
                    oButtonToggle.Text = "SHOWING OLDEST FIRST";
                } else {
                    oButtonToggle.Text = "SHOWING NEWEST FIRST";
                }
            }

            // Switches back from the indicator once the adapter, selection and label have all been
            // updated.
            ViewCoordinator.ShowGroup(CoordinatedViewType.Content);
        }

        /// <summary>
        /// Turns on an action bar menu whose resource comes from GetActionBarMenu.
        /// </summary>
        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return Resource.Menu.ranger_menu_add;
        }

        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bReturnValue = false;
            Logger.Trace(String.Format("[RangerViolationListFragment:HandleActionBarMenu] ItemId={0} New={1}", oItem?.ItemId, Resource.Id.ranger_menu_item_new));
            // Only the new item is handled and reported with true; every other item returns false.
            if (oItem.ItemId == Resource.Id.ranger_menu_item_new) {
                Logger.Trace("[RangerViolationListFragment:HandleActionBarMenu] Add Violation");
                // The activity type comes from the virtual GetAddActivity, so a subclass can open
                // a different add screen without overriding this handler.
                Activity.StartActivity(GetAddActivity());
                bReturnValue = true;
            }
            return bReturnValue;
        }

        protected virtual System.Type GetAddActivity()
        {
            return typeof(RangerViolationAddActivity);
        }

        /// <summary>
        /// Builds rows for a list of Violation records; every position uses the same row layout.
        /// </summary>
        public class ViolationListAdapter : BaseListCollectionAdapter<QuameFen.Shared.Core.Database.PrivateProperty.Violations.Violation>
        {
            /// <summary>
            /// Each adapter gets its own pair of code tables, which are used to turn status codes
            /// into display text.
            /// </summary>
            protected PPViolationStatusCodeTable PPViolationStatusCodeTable { get; set; } = new PPViolationStatusCodeTable();
            protected PPTowStatusCodeTable PPTowStatusCodeTable { get; set; } = new PPTowStatusCodeTable();

            public override int GetItemViewType(int position)
            {
                return Resource.Layout.ranger_pp_lotdetail_violations_list_fragment_listitem;
            }

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerViolationListFragment:ViolationListAdapter:PopulateView] iPosition=" + iPosition.ToString());
                // A null item skips all formatting and returns the view unchanged.
                QuameFen.Shared.Core.Database.PrivateProperty.Violations.Violation oItem = this[iPosition];
                if (oItem != null) {
                    Logger.Trace("[RangerViolationListFragment:ViolationListAdapter:PopulateView] oItem=" + oItem);

                    RelativeLayout oRelativeLayout = oView.FindViewById<RelativeLayout>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_view);
                    if (oRelativeLayout != null) {
                        // Tow-now rows get a goldenrod background, and all other rows are set back
                        // to transparent. Each view below is set in both branches, so a reused row
                        // view never keeps another item's state.
                        if (oItem.IsTowNow) {
                            oRelativeLayout.SetBackgroundResource(Resource.Color.sysLightGoldenrodYellow);
                        } else {
                            oRelativeLayout.SetBackgroundColor(Android.Graphics.Color.Transparent);
                        }
                    }

                    TextView oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line1);
                    if (oTextView != null) {
                        // The first text view holds two lines: the vehicle description (or "No
                        // Vehicle Description") and the plate text. For example, plate "ABC123"
                        // gives "Plate: ABC123", while an empty or null plate gives "No Plate".
                        string strVehicleDescription = oItem.GetFormattedVehicleDescription("No Vehicle Description");
                        string strLicensePlateText = null;

                        string strLicensePlate = oItem.GetFormattedLicensePlate("");
                        if (strLicensePlate != null && strLicensePlate.Length > 0) {
                            strLicensePlateText = "Plate: " + strLicensePlate;
                        } else {
                            strLicensePlateText = "No Plate";
                        }
                        oTextView.Text = strVehicleDescription + "\n" + strLicensePlateText;
                    }

                    oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line2);
                    if (oTextView != null) {
                        String strVIN = null;
                        // When Vin is null or empty, the VIN view is set to Gone, which also
                        // removes its space from the row.
                        if (oItem.Vin != null && oItem.Vin.Length > 0) {
                            strVIN = "VIN: " + oItem.Vin;
                        }
                        if (strVIN != null) {
                            oTextView.Visibility = ViewStates.Visible;
                            oTextView.Text = strVIN;
                        } else {
                            oTextView.Visibility = ViewStates.Gone;
                            oTextView.Text = "";
                        }
                    }

                    oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line3);
                    if (oTextView != null) {
                        oTextView.Text = StringUtilities.ForceString(oItem.ViolationDescription);
                    }

                    oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line4);
                    if (oTextView != null) {
                        // Tow status is shown only for a towable violation with a nonzero tow job
                        // status; otherwise the violation status is shown. A code-table match
                        // supplies the text, and with no match the raw code is shown, so an
                        // unmatched TowJobStatusID of 7 reads "Tow Status: 7".
                        if (oItem.IsTowable() && oItem.TowJobStatusID != 0) {
                            string strTowJobStatusDisplay = PPTowStatusCodeTable.MatchCodeGetDisplay(oItem.TowJobStatusID) ?? oItem.TowJobStatusID.ToString();
                            oTextView.Text = "Tow Status: " + StringUtilities.ForceString(strTowJobStatusDisplay);
                        } else {
                            string strStatusDisplay = (PPViolationStatusCodeTable.MatchCodeGetDisplay(oItem.Status) ?? oItem.Status);
                            oTextView.Text = "Violation Status: " + StringUtilities.ForceString(strStatusDisplay);
                        }
                    }

                    oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line5);
                    if (oTextView != null) {
                        string strViolationID = null;
                        // Offline violations show "Not Available" in place of their ViolationID.
                        if (!oItem.IsOfflineViolation()) {
                            strViolationID = oItem.ViolationID.ToString();
                        } else {
                            strViolationID = "Not Available";
                        }
                        oTextView.Text = "Violation ID: " + StringUtilities.ForceString(strViolationID);
                    }

                    oTextView = oView.FindViewById<TextView>(Resource.Id.ranger_pp_lotdetail_violations_list_fragment_listitem_text_line6);
                    if (oTextView != null) {
                        // The "Tow Now" label follows the same IsTowNow test as the background,
                        // and is hidden with Gone otherwise.
                        if (oItem.IsTowNow) {
                            oTextView.Visibility = ViewStates.Visible;
                            oTextView.Text = "Tow Now";
                        } else {
                            oTextView.Visibility = ViewStates.Gone;
                            oTextView.Text = "";
                        }
                    }
                }
                Logger.Trace("[RangerViolationListFragment:ViolationListAdapter:PopulateView] Done");
                // The view passed in is returned after being filled in place; no new view is
                // created here.
                return oView;
            }
        }
    }
}
