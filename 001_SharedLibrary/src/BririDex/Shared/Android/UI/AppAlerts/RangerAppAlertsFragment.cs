/*
 * Shows stored app alerts in a list, switching between a loading indicator and the list while data
 * loads. The fragment inflates its layout, then registers the list and the indicator as two view
 * groups with a view coordinator. The first populate call, and each tap on the refresh menu item,
 * runs Refresh. Refresh shows the indicator, fetches alerts from the model and binds them through
 * a nested adapter that fills three text lines per row. Item taps are only traced.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Database.Common.AppAlerts;
using QuameFen.Shared.Core.Models.AppAlerts;
using QuameFen.Shared.Droid.UI.Common;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.AppAlerts
{
	public class RangerAppAlertsFragment : BaseFragment
	{
		/// <summary>
		/// Created in the constructor so that UfInitializeForm can register its Content and
		/// Activity groups on it; Refresh toggles between those two groups.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }
		protected List<AppAlert> AppAlertList { get; set; }
		/// <summary>
		/// Starts false, so only the first UfPopulateForm call loads data; later populate calls
		/// leave the list untouched, and reloading is left to the refresh menu item.
		/// </summary>
		protected bool InitiallyPopulated { get;  set; }

		public RangerAppAlertsFragment()
        {
			Logger.Trace("[RangerAppAlertsFragment:RangerAppAlertsFragment]");

			ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
		}

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerAppAlertsFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.ranger_appalerts_list_fragment, oContainer, attachToRoot: false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerAppAlertsFragment:UfInitializeForm]");
			// Sets the labels on the shared loading indicator inside this fragment's view; the
			// builder itself is not kept.
			new RangerActivityIndicatorBuilder(View).SetTopLabel("Loading").SetBottomLabel("Please Wait...");

			ViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
			// The Content group wraps the alerts list view and the Activity group wraps the shared
			// loading indicator; these are the two groups Refresh switches between.
			ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.appalerts_list_fragment_list) }, true));
			ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) }, false));
			// The list is shown at first, before any data is bound.
			ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			// If the list view is not found, subscribing to its ItemClick throws; the exception is
			// logged and the screen carries on without tap handling.
			try
			{
				var oListView = View.FindViewById<ListView>(Resource.Id.appalerts_list_fragment_list);
				oListView.ItemClick += async (sender, e) =>
				{
					// Taps that EventLimiter reports as too soon for this list view are dropped.
					// Taps that pass only write a trace entry.
					if (!EventLimiter.IsEventTooSoon(oListView))
					{
						Logger.Trace(string.Format("[Patrols.ListFragment:UfInitializeForm:ItemClick] Position={0}", e.Position));
					}
				};
			}
			catch (Exception e)
			{
				Logger.Trace(string.Format("[RangerAppAlertsFragment:UfInitializeForm] EXCEPTION E={0}", e));
			}
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerAppAlertsFragment:UfPopulateForm]");
			if (!InitiallyPopulated)
			{
				// The flag is set only after Refresh finishes. If Refresh throws, the flag stays
				// false and the next populate call tries again.
				await Refresh();
				InitiallyPopulated = true;
			}
		}

		//
		//	Refresh
		//
		protected async Task<bool> Refresh()
		{
			Logger.Trace("[RangerAppAlertsFragment:Refresh]");

			ViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
			// Waits 500 ms with the indicator showing before the fetch starts, so the indicator
			// stays on screen for at least that long.
			await Task.Delay(TimeSpan.FromMilliseconds(500));

			// Each refresh replaces the whole list with a fresh fetch and binds it through a new
			// adapter; the old list is not merged.
			AppAlertList = await new AppAlertModel().GetAppAlerts();

			var listView = View.FindViewById<ListView>(Resource.Id.appalerts_list_fragment_list);
			if (listView != null)
			{
				listView.SetAdapter(new AppAlertListAdapter() { AdapterData = AppAlertList, AdapterContext = Activity });
			}

			// This line is reached only when the fetch completes. If the fetch throws, the
			// Activity group stays shown.
			ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			// This method has no false path; it returns true whenever it completes.
			return true;
		}

		protected override bool HasActionBarMenu ()
		{
			return true;
		}

		protected override int GetActionBarMenu ()
		{
			return Resource.Menu.ranger_menu_refresh;
		}

		protected override bool HandleActionBarMenu (IMenuItem oItem)
		{
			var bHandled = false;

			Logger.Trace("[RangerAppAlertsFragment:HandleActionBarMenu]");
			if (oItem.ItemId == Resource.Id.ranger_menu_item_refresh)
			{
				// The lambda is not awaited here, so this method reports the item as handled
				// before the reload finishes.
				Activity.RunOnUiThread(async () => { await Refresh(); });
				bHandled = true;
			}

			// Only the refresh item is claimed; any other item returns false.
			return bHandled;
		}

		protected class AppAlertListAdapter : BaseListCollectionAdapter<AppAlert>
        {
            /// <summary>
            /// Every position returns the same row layout id, so all rows share one view type.
            /// </summary>
            public override int GetItemViewType(int position)
            {
				return Resource.Layout.ranger_appalerts_list_fragment_listitem;
			}

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] iPosition=" + iPosition);

				var item = this[iPosition];
				// A null item leaves the row view as it was passed in.
				if (item != null)
				{
					Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] oItem=" + item);

					var text = oView.FindViewById<TextView>(Resource.Id.ranger_appalerts_list_fragment_listitem_text_line1);
					if (text != null)
					{
						text.Text = item.Title.ForceString();
					}

					text = oView.FindViewById<TextView>(Resource.Id.ranger_appalerts_list_fragment_listitem_text_line2);
					if (text != null)
					{
						text.Text = item.Message.ForceString();
					}

					text = oView.FindViewById<TextView>(Resource.Id.ranger_appalerts_list_fragment_listitem_text_line3);
					if (text != null)
					{
						// Joins the internal id with the creation date as an abbreviated weekday,
						// abbreviated month, day, and 12-hour time with seconds and an AM/PM
						// marker.
						text.Text = "ID #" + item.AppAlertInternalID + " created " + item.CreatedDate.ToString("ddd, MMM d @ h:mm:ss tt");
					}
				}

				Logger.Trace("[RangerAppAlertsFragment:AppEventListAdapter:PopulateView] Done");
				return oView;
            }
        }
	}

}
