/*
 * Shows the list of violation types in a list view. UfInitializeForm wires a view coordinator
 * between the list and an activity indicator and shows the list. UfPopulateForm then loads the
 * types from ViolationModel and binds them through the nested adapter, which fills two text lines
 * per row from each type's Description and Category. Item clicks are only throttled and logged.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;

using QuameFen.Shared.Droid.UI.Common;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;

using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.ViolationTypes
{
    public class RangerViolationTypeListFragment
        : BaseFragment
    {
        /// <summary>
        /// Created in the constructor so it exists before UfInitializeForm registers its groups.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }

        public RangerViolationTypeListFragment()
            : base()
        {
            Logger.Trace("[RangerViolationTypeListFragment:ListFragment]");
            this.ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerViolationTypeListFragment:UfPrepareForm]");
            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_violationtype_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerViolationTypeListFragment:UfInitializeForm]");

            // Labels for the shared activity indicator, though this method shows the Content group
            // rather than the indicator.
            new RangerActivityIndicatorBuilder(this.View)
                .SetTopLabel("Loading")
                .SetBottomLabel("Please Wait...");

            this.ViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)this.Activity
            };

            // The Content group is the list view itself, the same view the click handler and
            // UfPopulateForm look up by id.
            this.ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violationtype_fragment_list) }, true));
            this.ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main) }, false));
            // The list is shown straight away, before any data is loaded; it has no adapter until
            // UfPopulateForm sets one.
            this.ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            ListView oListView = this.View.FindViewById<ListView>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violationtype_fragment_list);
            if (oListView != null)
            {
                oListView.ItemClick += async (sender, e) => 
                {
                    // Throttled by EventLimiter; a click that gets through is only logged with its
                    // position and opens nothing.
                    if (!EventLimiter.IsEventTooSoon(oListView))
                        Logger.Trace("[RangerViolationTypeListFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());
                };
            };
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerViolationTypeListFragment:UfPopulateForm]");

            ViolationModel oViolationModel = new ViolationModel();
            // The types are loaded anew on each populate, and SetAdapter below replaces any
            // adapter the list already had.
            List<ViolationType> oViolationTypeList = await oViolationModel.GetViolationTypes();

            ListView oListView = this.View.FindViewById<ListView>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violationtype_fragment_list);
            if (oListView != null)
            {
                // Data and context are both set before the adapter is handed to the list.
                var oAdapter = new ViolationTypeListAdapter()
                {
                    AdapterData = oViolationTypeList,
                    AdapterContext = this.Activity
                };
                oListView.SetAdapter(oAdapter);
            }
        }

        /// <summary>
        /// Binds ViolationType items to list rows, all built from one row layout.
        /// </summary>
        public class ViolationTypeListAdapter
            : BaseListCollectionAdapter<ViolationType>
        {
            /// <summary>
            /// Returns the row layout resource id for every position, so all rows report the same
            /// view type.
            /// </summary>
            public override int GetItemViewType(int position)
            {
                return global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_violationtype_fragment_list_listitem;
            }

            /// <summary>
            /// oView is filled in place and returned; its text views are looked up by id, and any
            /// that are missing are skipped.
            /// </summary>
            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerViolationTypeListFragment:ViolationTypeListAdapter:PopulateView] iPosition=" + iPosition.ToString());
                ViolationType oItem = this[iPosition];
                // A null item leaves the row's text views unchanged.
                if (oItem != null)
                {
                    Logger.Trace("[RangerViolationTypeListFragment:ViolationTypeListAdapter:PopulateView] oItem=" + oItem?.ToString());
                    TextView oTextLine1 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violationtype_fragment_list_listitem_text_line1);
                    if (oTextLine1 != null)
                        oTextLine1.Text = oItem.Description.ForceString();

                    TextView oTextLine2 = oView.FindViewById<TextView>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violationtype_fragment_list_listitem_text_line2);
                    if (oTextLine2 != null)
                        oTextLine2.Text = oItem.Category.ForceString();
                }

                Logger.Trace("[RangerViolationTypeListFragment:ViolationTypeListAdapter:PopulateView] Done");
                return oView;
            }
        }
    }
}
