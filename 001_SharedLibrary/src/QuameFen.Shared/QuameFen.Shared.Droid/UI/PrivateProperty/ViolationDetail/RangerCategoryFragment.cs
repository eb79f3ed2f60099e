/*
 * Shows the category menu for one violation and routes a tapped entry either to an embedded detail
 * fragment or to a separate activity. UfInitializeForm attaches the list click handler and clears
 * ListInitialized. UfPopulateForm then loads the current violation, builds the entries once
 * through PopulateList and, on tablets, opens the first entry. m_oDisplayedOptions is kept
 * index-for-index with the adapter rows, so ListItemSelectedHandler can turn a row position back
 * into a ListOption. The base GetFragment and GetActivityType return null, so a selection shows
 * nothing until a subclass maps options to screens.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail
{
    /// <summary>
	/// Ranger violation category fragment
	/// </summary>
  	public class RangerCategoryFragment : BaseFragment
  	{
        /// <summary>
        /// Identifies each selectable entry; PopulateList decides which of these appear and in what
        /// order.
        /// </summary>
        protected enum ListOption
        {
            ConditionItems,
            Description,
            Notes,
            Pictures,
            Signature,
            TowStatus,
            ViolationLocation,
            ViolationStatus,
            ViolationSummary
        }

        /// <summary>
        /// Keys shared by CreateListItem and the SimpleAdapter from-array in PopulateList. Each key
        /// is bound to the view id at the same position in the to-array, so the keys and that array
        /// must stay in step.
        /// </summary>
        protected const string LIST_ADAPTER_IMAGE = "img1";
        protected const string LIST_ADAPTER_TEXT_LINE_1 = "txt1";
        protected const string LIST_ADAPTER_TEXT_LINE_2 = "txt2";

        /// <summary>
        /// Parallel to the adapter rows: entry i is the option shown at list position i.
        /// PopulateList rebuilds it from empty on every call.
        /// </summary>
        protected List<ListOption> m_oDisplayedOptions = new List<ListOption>();

        /// <summary>
        /// Cleared by UfInitializeForm and set once UfPopulateForm has built the list, so later
        /// populate calls leave the list and the current selection alone until the form is
        /// initialized again.
        /// </summary>
        protected bool ListInitialized { get; set; }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfPrepareForm]");
            // Inflated without attaching to the container, because the fragment framework attaches
            // the returned view itself.
            return oInflater.Inflate(Resource.Layout.ranger_shared_category_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfInitializeForm]");
            this.ListInitialized = false;

            // Obtain reference to the list view
            ListView oListView = View.FindViewById<ListView>(Resource.Id.ranger_shared_category_fragment_list);

            // The handler is attached only when the layout contains the list; otherwise taps have
            // no selection path.
            if (oListView != null)
            {
                // Handle list selection events
                oListView.ItemClick += (sender, e) =>
                {
                    // Taps that the limiter reports as too soon after a previous one on the same
                    // list are dropped, so a quick double tap is handled once.
                    if (!EventLimiter.IsEventTooSoon(oListView))
                    {
                        Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfInitializeForm:ItemClick] Position=" + e.Position);
                        this.ListItemSelectedHandler(e.Position);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfPopulateForm]");

            // Runs only on the first populate after UfInitializeForm; see ListInitialized.
            if (!this.ListInitialized)
            {
                // Find out if Patrol is present
                Patrol oPatrol = await (new PatrolModel()).GetPatrol();
                bool bHasPatrol = (oPatrol != null);
                Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfPopulateForm] bHasPatrol=" + bHasPatrol);

                // Find out if the Violation is missing or deleted
                Violation oViolation = await (new ViolationModel()).GetViolation();
                bool bReadOnlyExceptPictures = false;
                // A violation that cannot be loaded, or is flagged deleted, still offers Pictures
                // and the location, summary and status entries, but PopulateList leaves out
                // Signature and TowStatus.
                if ((oViolation == null) || (oViolation.IsDeleted))
                {
                    bReadOnlyExceptPictures = true;
                }

                // Populate the list
                this.PopulateList(bHasPatrol, bReadOnlyExceptPictures);

                // If we are using a master-detail layout, select the first list item
                bool bIsTablet = Resources.GetBoolean(Resource.Boolean.is_tablet);
                Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfInitializeForm:ItemClick] bIsTablet=" + bIsTablet);
                // On a tablet layout the first row is opened at once so the detail pane has
                // content; Pictures is always row 0, so Pictures is what appears.
                if (bIsTablet)
                {
                    Logger.Trace("[RangerCategoryFragment(ViolationDetail):UfInitializeForm:ItemClick] bIsTablet=" + bIsTablet);
                    this.ListItemSelectedHandler(0);    // Handle list selection
                }

                // Remember that the list has been populated
                this.ListInitialized = true;
            }
        }

        /// <summary>
        /// Maps a list position to its ListOption and shows the matching screen; positions outside
        /// m_oDisplayedOptions are ignored. For example, with a readable violation position 1 is
        /// Signature, but for a missing or deleted one it is ViolationLocation, because Signature
        /// and TowStatus are skipped.
        /// </summary>
        protected void ListItemSelectedHandler(int iIndex)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):ListItemSelectedHandler] iIndex=" + iIndex);
            if ((iIndex >= 0) && (iIndex < m_oDisplayedOptions.Count))
            {
                ListOption eSelectedListOption = this.m_oDisplayedOptions[iIndex];
                Logger.Trace("[RangerCategoryFragment(ViolationDetail):ListItemSelectedHandler] eSelectedListOption=" + eSelectedListOption);

                // Determine whether or not this is a master-detail layout
                bool bIsTablet = Resources.GetBoolean(Resource.Boolean.is_tablet);
                Logger.Trace("[RangerCategoryFragment(ViolationDetail):ListItemSelectedHandler] bIsTablet=" + bIsTablet);
                // Whether the host activity contains this detail container decides the mode. With
                // the container, the option is shown as a fragment in that pane; without it, the
                // option opens as a new activity.
                FrameLayout oContainer = ((Activity)Activity).FindViewById<FrameLayout>(Resource.Id.ranger_pp_violationdetail_category_activity_fragment_container);
                if (oContainer == null)
                {
                    Logger.Trace("[RangerCategoryFragment(ViolationDetail):ListItemSelectedHandler] >>> CONTAINER IS NULL");
                }
                else
                {
                    Logger.Trace("[RangerCategoryFragment(ViolationDetail):ListItemSelectedHandler] >>> CONTAINER IS FOUND!!!!!!!");
                }

                // Determine the Fragment/Activity
                Android.Support.V4.App.Fragment oFragment = null;
                Type oType = null;
                // Only one of oFragment and oType is filled, so at most one of the two display
                // steps below runs; if the chosen override returns null, nothing happens.
                if (oContainer == null)
                {
                    oType = this.GetActivityType(eSelectedListOption);
                }
                else
                {
                    oFragment = this.GetFragment(eSelectedListOption);
                }

                // Display the fragment or activity
                if (oFragment != null)
                {
                    // Replace the fragment container with the detail fragment
                    var ft = Activity.SupportFragmentManager.BeginTransaction();
                    // Replace swaps out whatever detail fragment the pane held, so choosing
                    // another row changes the pane instead of stacking fragments; the transaction
                    // is not added to the back stack.
                    ft.Replace(Resource.Id.ranger_pp_violationdetail_category_activity_fragment_container, oFragment);
                    ft.Commit();
                }
                if (oType != null)
                {
                    ((Activity)this.Activity).StartActivity(oType);
                }
            }
        }

        /// <summary>
        /// The base mapping for layouts without a detail pane returns null, so no activity starts;
        /// subclasses return an activity type for each option.
        /// </summary>
        protected virtual Type GetActivityType(ListOption eSelectedListOption)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):GetActivityType] WARNING - OVERRIDE IN DESCENDANT");
            return null;
        }

        /// <summary>
        /// The base mapping for the detail pane returns null, so the pane stays unchanged;
        /// subclasses return a fragment for each option.
        /// </summary>
        protected virtual Android.Support.V4.App.Fragment GetFragment(ListOption eSelectedListOption)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):GetFragment] eSelectedListOption=" + eSelectedListOption);
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):GetFragment] WARNING - OVERRIDE IN DESCENDANT");
            return null;
        }

        /// <summary>
        /// Builds one adapter row keyed by the LIST_ADAPTER constants; a JavaDictionary is used so
        /// the row can be handed to the Java SimpleAdapter.
        /// </summary>
        protected IDictionary<string, object> CreateListItem(int iImageResource, string sLine1, string sLine2)
        {
            // Determine what should display in the list
            IDictionary<string, object> oDictionary = new JavaDictionary<string, object>();
            oDictionary.Add(LIST_ADAPTER_IMAGE, iImageResource);    // Image
            oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);      // First Line
            oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);      // Second Line
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):CreateTwoLineItem] oDictionary=" + oDictionary);

            // All done - return the list of items to display
            return oDictionary;
        }

        /// <summary>
        /// Rebuilds the adapter rows and m_oDisplayedOptions in the same order, then attaches a new
        /// adapter to the list. Each oData.Add is paired with an m_oDisplayedOptions.Add, which
        /// keeps row positions and options aligned; a row added without its option would shift
        /// every later tap onto the wrong screen. With bReadOnlyExceptPictures false there are six
        /// rows: Pictures, Signature, TowStatus, ViolationLocation, ViolationSummary and
        /// ViolationStatus; with it true there are four.
        /// </summary>
        protected void PopulateList(bool bShowPatrolItems, bool bReadOnlyExceptPictures)
        {
            Logger.Trace("[RangerCategoryFragment(ViolationDetail):PopulateList] bShowPatrolItems=" + bShowPatrolItems);

            using (JavaList<IDictionary<string, object>> oData = new JavaList<IDictionary<string, object>>())
            {
                // Clear the list of options on the screen
                this.m_oDisplayedOptions.Clear();

                // Determine what should display in the list
                oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, "Pictures", "Photos of the violation"));
                this.m_oDisplayedOptions.Add(ListOption.Pictures);

                if (!bReadOnlyExceptPictures)
                {
                    oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, GetString(Resource.String.ranger_pp_violation_signature_label), "Approval signature for the violation"));
                    this.m_oDisplayedOptions.Add(ListOption.Signature);

                    oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, GetString(Resource.String.ranger_pp_violation_tow_status_label), "Towing status of the violation"));
                    this.m_oDisplayedOptions.Add(ListOption.TowStatus);
                }

                oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, "Violation Location" , "Location of the violation"));
                this.m_oDisplayedOptions.Add(ListOption.ViolationLocation);
                oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, GetString(Resource.String.ranger_pp_violation_violation_summary_label), "Details of the violation"));
                this.m_oDisplayedOptions.Add(ListOption.ViolationSummary);
                oData.Add(this.CreateListItem(Resource.Drawable.ic_action_view_as_list, GetString(Resource.String.ranger_pp_violation_violation_status_label), "Status of the violation"));
                this.m_oDisplayedOptions.Add(ListOption.ViolationStatus);
                Logger.Trace("[RangerCategoryFragment(ViolationDetail):PopulateList] oData=" + oData);

                // Build the adapter
                SimpleAdapter oAdapter = new SimpleAdapter(this.Activity, oData, Resource.Layout.ranger_shared_category_fragment_list_listitem,
                    new String[] { LIST_ADAPTER_IMAGE, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2 },
                    new int[] { Resource.Id.ranger_shared_category_fragment_item_listitem_image1, Resource.Id.ranger_shared_category_fragment_item_listitem_text_line1,
                            Resource.Id.ranger_shared_category_fragment_item_listitem_text_line2 });

                // Obtain reference to the list view
                ListView oListView = ((Activity)(this.Activity)).FindViewById<ListView>(Resource.Id.ranger_shared_category_fragment_list);

                // The list is looked up through the activity; if it is not found no adapter is
                // attached, although m_oDisplayedOptions has already been rebuilt.
                if (oListView != null)
                {
                    Logger.Trace("[RangerCategoryFragment(ViolationDetail):PopulateList] Set Adapater");
                    oListView.Adapter = oAdapter;
                }
            }
        }
    }
}
