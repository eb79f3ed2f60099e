/*
 * Builds the list of lot detail categories and opens the chosen one. UfPopulateForm asks
 * PatrolModel for a patrol and calls PopulateList, which fills a SimpleAdapter and, row for row,
 * m_oDisplayedOptions. A tap goes to ListItemSelectedHandler, which maps the row through
 * m_oDisplayedOptions to a ListOption. If the activity's layout has the fragment container, the
 * handler swaps in the fragment from GetFragment; otherwise it starts the activity from
 * GetActivityType. On tablets the first row is selected once per initialization so the detail pane
 * is not empty.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;


using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolAssignment;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.LotSummary;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolSummary;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolStatus;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.ViolationTypes;
using Shared.Droid;


namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail
{
	public class RangerCategoryFragment : BaseFragment
	{
		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerCategoryFragment:UfPrepareForm]");
			
			return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_category_fragment, oContainer, false);
        }


		public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
			Logger.Trace("[RangerCategoryFragment:UfInitializeForm]");

			// Reset on every initialization so the tablet auto-selection in UfPopulateForm runs
			// again for a freshly created view.
			ListInitialized = false;

			ListView oListView = View.FindViewById<ListView>(Resource.Id.ranger_pp_lotdetail_category_fragment_list);

			if (oListView != null)
			{
				// e.Position is the adapter row, which indexes m_oDisplayedOptions directly
				// because PopulateList adds rows and options in the same order.
				oListView.ItemClick += (sender, e) =>
				{
					if (!EventLimiter.IsEventTooSoon(oListView))
					{
						Logger.Trace("[RangerCategoryFragment:UfInitializeForm:ItemClick] Position=" + e.Position.ToString());

						ListItemSelectedHandler(e.Position);
					};
				};
			}
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerCategoryFragment:UfPopulateForm]");

			PatrolModel oPatrolModel = new PatrolModel();

			Boolean bHasPatrol = (await oPatrolModel.GetPatrol() != null);

			Logger.Trace("[RangerCategoryFragment:UfPopulateForm] bHasPatrol=" + bHasPatrol.ToString());

			// With no patrol the patrol status and summary rows are left out, so later rows move
			// up by two positions.
			PopulateList(bHasPatrol);

			Boolean bIsTablet = this.Resources.GetBoolean(Resource.Boolean.is_tablet);
			Logger.Trace("[RangerCategoryFragment:UfInitializeForm:ItemClick] bIsTablet=" + bIsTablet.ToString());
			Logger.Trace("[RangerCategoryFragment:UfInitializeForm:ItemClick] ListInitialized=" + ListInitialized.ToString());

			// Row 0 is always Lot Summary, since PopulateList adds it first. ListInitialized keeps
			// later repopulations, such as a return to the screen, from replacing whatever pane
			// the user chose.
			if (bIsTablet == true && ListInitialized == false)
			{
				Logger.Trace("[RangerCategoryFragment:UfInitializeForm:ItemClick] Select first");
				ListItemSelectedHandler(0);
			}

			ListInitialized = true;
		}


		/// <summary>
		/// Contacts and Location are never added by PopulateList and have no case in
		/// GetActivityType or GetFragment; selecting them would log a warning and open nothing.
		/// </summary>
		protected enum ListOption
		{
			PatrolAssignment,
			LotSummary,
			PatrolStatus,
			PatrolSummary,
			Violations,
			ViolationTypes,
			Contacts,
			Location
		}


		/// <summary>
		/// Maps list positions to options and must stay in step with the adapter rows built in
		/// PopulateList.
		/// </summary>
		protected List<ListOption> m_oDisplayedOptions = new List<ListOption>();


		protected void ListItemSelectedHandler(int iIndex)
		{
			Logger.Trace("[RangerCategoryFragment:ListItemSelectedHandler] iIndex=" + iIndex.ToString());
			
			// Positions outside the current list, including the 0 used on tablets when the list is
			// empty, are ignored.
			if (iIndex >= 0 && iIndex < m_oDisplayedOptions.Count)
			{
				ListOption eSelectedListOption = m_oDisplayedOptions[iIndex];

				Logger.Trace("[RangerCategoryFragment:ListItemSelectedHandler] eSelectedListOption=" + eSelectedListOption.ToString());

				// Only logged; the choice between pane and new activity depends on whether the
				// container exists, not on this flag.
				Boolean bIsTablet = this.Resources.GetBoolean(Resource.Boolean.is_tablet);
				Logger.Trace("[RangerCategoryFragment:ListItemSelectedHandler] bIsTablet=" + bIsTablet.ToString());

				// The container is looked up in the activity, so its presence in the activity
				// layout is what marks a two-pane screen.
				FrameLayout oFrameLayout = Activity.FindViewById<FrameLayout>(Resource.Id.ranger_pp_lotdetail_category_activity_fragment_container);

				if (oFrameLayout == null)
				{
					Logger.Trace("[RangerCategoryFragment:ListItemSelectedHandler] >>> CONTAINER IS NULL");
				}
				else
				{
					Logger.Trace("[RangerCategoryFragment:ListItemSelectedHandler] >>> CONTAINER IS FOUND!!!!!!!");
				}

				Android.Support.V4.App.Fragment oFragment = null;
				Type oActivityType = null;

				// Exactly one of oFragment and oActivityType can be set, chosen by whether the
				// container exists; either may still be null for an unmapped option.
				if (oFrameLayout == null)
				{
					// Not in fragment container, needs to do activity change
					
					oActivityType = GetActivityType(eSelectedListOption);
				}
				else
				{
					oFragment = GetFragment(eSelectedListOption);
				}

				if (oFragment != null)
				{
					Android.Support.V4.App.FragmentTransaction oTransaction = Activity.SupportFragmentManager.BeginTransaction();
					// Replace removes whatever detail fragment is in the container. The
					// transaction is not added to the back stack, so back does not restore the
					// previous pane.
					oTransaction.Replace(Resource.Id.ranger_pp_lotdetail_category_activity_fragment_container, oFragment);
					oTransaction.Commit();
				}

				if (oActivityType != null)
				{
					this.Activity.StartActivity(oActivityType);
				}
			}
		}


		/// <summary>
		/// Virtual so a subclass can send an option to a different activity; null means nothing is
		/// started.
		/// </summary>
		protected virtual Type GetActivityType(ListOption eSelectedListOption)
		{
			System.Type oActivityType = null;

			switch (eSelectedListOption)
			{
				case ListOption.Violations:
					oActivityType = typeof(RangerViolationListActivity);
					break;

				case ListOption.PatrolAssignment:
					oActivityType = typeof(RangerPatrolAssignmentActivity);
					break;

				case ListOption.LotSummary:
					oActivityType = typeof(RangerLotSummaryActivity);
					break;

				case ListOption.PatrolSummary:
					oActivityType = typeof(RangerPatrolSummaryActivity);
					break;

				case ListOption.PatrolStatus:
					oActivityType = typeof(RangerPatrolStatusActivity);
					break;

				case ListOption.ViolationTypes:
					oActivityType = typeof(RangerViolationTypeListActivity);
					break;

				default:
					Logger.Trace("[RangerCategoryFragment:GetActivityType] WARNING - UNHANDLED LISTOPTION");
					break;
			}

			return oActivityType;
		}


		/// <summary>
		/// Single-pane counterpart is GetActivityType; each option handled here has a matching case
		/// there, and null means the container is left unchanged.
		/// </summary>
		protected virtual Android.Support.V4.App.Fragment GetFragment(ListOption eSelectedListOption)
		{
			Android.Support.V4.App.Fragment oFragment = null;

			Logger.Trace("[RangerCategoryFragment:GetFragment] eSelectedListOption=" + eSelectedListOption.ToString());

			switch (eSelectedListOption)
			{
				case ListOption.Violations:
					oFragment = new RangerViolationListFragment();
					break;

				case ListOption.PatrolAssignment:
					oFragment = new RangerPatrolAssignmentFragment();
					break;

				case ListOption.LotSummary:
					oFragment = new RangerLotSummaryFragment();
					break;

				case ListOption.PatrolSummary:
					oFragment = new RangerPatrolSummaryFragment();
					break;

				case ListOption.PatrolStatus:
					oFragment = new RangerPatrolStatusFragment();
					break;

				case ListOption.ViolationTypes:
					oFragment = new RangerViolationTypeListFragment();
					break;

				default:
					Logger.Trace("[RangerCategoryFragment:GetFragment] WARNING - UNHANDLED LISTOPTION");
					break;
			}

			return oFragment;
		}


		/// <summary>
		/// Keys shared by CreateListItem and the adapter's from-array; each key pairs by position
		/// with a view id in PopulateList's to-array.
		/// </summary>
		protected const String LIST_ADAPTER_IMAGE = "img1";
		protected const String LIST_ADAPTER_TEXT_LINE_1 = "txt1";
		protected const String LIST_ADAPTER_TEXT_LINE_2 = "txt2";


		protected IDictionary<String, Object> CreateListItem(int iImageResource, String sLine1, String sLine2)
		{
			// A JavaDictionary is used so the Java SimpleAdapter can read the entries. The image
			// is stored as an int drawable resource id, which SimpleAdapter binds to an ImageView
			// as a resource.
			IDictionary<String, Object> oDictionary = new Android.Runtime.JavaDictionary<String, Object>();

			oDictionary.Add(LIST_ADAPTER_IMAGE, iImageResource);
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_1, sLine1);
			oDictionary.Add(LIST_ADAPTER_TEXT_LINE_2, sLine2);

			Logger.Trace("[RangerCategoryFragment:CreateTwoLineItem] oDictionary=" + oDictionary.ToString());

			return oDictionary;
		}

		protected Boolean ListInitialized { get; set; }

		protected void PopulateList(bool bShowPatrolItems)
		{
			Logger.Trace("[RangerCategoryFragment:PopulateList] bShowPatrolItems=" + bShowPatrolItems.ToString());

			// Rows and options are rebuilt from scratch on each call, so repopulating never
			// duplicates entries.
			using (var data = new Android.Runtime.JavaList<System.Collections.Generic.IDictionary<string, object>>())
			{

				// Cleared before rows are added so the index mapping matches the new adapter, not
				// the previous one.
				m_oDisplayedOptions.Clear();

				// With a patrol the options become LotSummary, PatrolAssignment, PatrolStatus,
				// PatrolSummary, Violations, ViolationTypes; without one, position 2 is Violations
				// instead of PatrolStatus.
				data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, "Lot Summary", "Lot Information"));
				m_oDisplayedOptions.Add(ListOption.LotSummary);

				data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, this.GetString(Resource.String.ranger_pp_lotdetail_patrolassignment_activity_title), "Request patrol for this Lot"));
				m_oDisplayedOptions.Add(ListOption.PatrolAssignment);

				if (bShowPatrolItems)
				{
					data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, "Patrol Status", "Complete or Incomplete"));
					m_oDisplayedOptions.Add(ListOption.PatrolStatus);

					data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, "Patrol Summary", "Patrol information"));
					m_oDisplayedOptions.Add(ListOption.PatrolSummary);
				}

				data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, this.GetString(Resource.String.ranger_pp_violation_violation_label_plural), "Vehicles in violation"));
				m_oDisplayedOptions.Add(ListOption.Violations);

				data.Add(CreateListItem(Resource.Drawable.ic_action_view_as_list, "Violation Types", "Rules for this Lot"));
				m_oDisplayedOptions.Add(ListOption.ViolationTypes);

				Logger.Trace("[RangerCategoryFragment:PopulateList] oData=" + data.ToString());

				var adapter = new Android.Widget.SimpleAdapter
													(this.Activity,
													 data,
													 Resource.Layout.ranger_pp_lotdetail_category_fragment_list_listitem,
													 new String[] { LIST_ADAPTER_IMAGE, LIST_ADAPTER_TEXT_LINE_1, LIST_ADAPTER_TEXT_LINE_2 },
													 new int[] { Resource.Id.ranger_pp_lotdetail_category_fragment_item_listitem_image1,
															   Resource.Id.ranger_pp_lotdetail_category_fragment_item_listitem_text_line1,
															   Resource.Id.ranger_pp_lotdetail_category_fragment_item_listitem_text_line2
													 }
												 );

				// The list is found through the activity's view hierarchy; if it is missing the
				// adapter is built but never attached.
				ListView oList = Activity.FindViewById<ListView>(Resource.Id.ranger_pp_lotdetail_category_fragment_list);
				if (oList != null)
				{
					Logger.Trace("[RangerCategoryFragment:PopulateList] Set Adapater");
					oList.Adapter = adapter;
				}
			}
		}
	}
}
