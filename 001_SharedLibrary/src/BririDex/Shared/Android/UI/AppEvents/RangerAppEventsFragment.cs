/*
 * Lists stored app events and lets the user upload a chosen entry. Setup registers the list and a
 * loading indicator as two coordinator groups. The first populate call, and each tap on the
 * refresh menu item, runs Refresh. Refresh fetches events at Verbose priority and binds them
 * through a nested adapter that fills three text lines per row. Tapping a row opens a Yes/No
 * dialog. Yes sends the entry through the model's RemoteLog and posts a timed notification that
 * reports success or failure.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Droid.UI.Common;
using Shared.Droid;
using TinyIoC;

namespace QuameFen.Shared.Droid.UI.AppEvents
{
	public class RangerAppEventsFragment : BaseFragment
	{
		/// <summary>
		/// Created in the constructor so that UfInitializeForm can register its Content and
		/// Activity groups on it; Refresh toggles between those two groups.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> ViewCoordinator { get; set; }
		protected List<AppEvent> AppEventList { get; set; }
		/// <summary>
		/// Starts false, so only the first UfPopulateForm call loads data; later populate calls
		/// leave the list untouched.
		/// </summary>
		protected bool InitiallyPopulated { get;  set; }

		public RangerAppEventsFragment()
        {
			Logger.Trace("[RangerAppEventsFragment:RangerAppEventsFragment]");

			ViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
		}

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerAppEventsFragment:UfPrepareForm]");
			return oInflater.Inflate(Resource.Layout.ranger_appevents_list_fragment, oContainer, attachToRoot: false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerAppEventsFragment:UfInitializeForm]");
			new RangerActivityIndicatorBuilder(View).SetTopLabel("Loading").SetBottomLabel("Please Wait...");

			ViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)Activity };
			ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.appevents_list_fragment_list) }, true));
			ViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) }, false));
			ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			// If the list view is not found, subscribing to its ItemClick throws; the exception is
			// logged and the screen carries on without tap handling.
			try
			{
				var oListView = View.FindViewById<ListView>(Resource.Id.appevents_list_fragment_list);
				oListView.ItemClick += (sender, e) =>
				{
					// Taps that EventLimiter reports as too soon for this list view are ignored,
					// so no dialog opens for them.
					if (!EventLimiter.IsEventTooSoon(oListView))
					{
						Logger.Trace(string.Format("[RangerAppEventsFragment:UfInitializeForm:ItemClick] Position={0}", e.Position));

						AppEvent oCurrentEvent = null;
						// A position outside the current list leaves oCurrentEvent null, and no
						// dialog is shown.
						if ((e.Position >= 0) && (e.Position < AppEventList.Count))
						{
							oCurrentEvent = AppEventList[e.Position];
						}

						if (oCurrentEvent != null)
						{
							// The subject plus the formatted id and time form one summary. The
							// same summary is shown in the dialog and repeated in the result
							// notification.
							var sSummary = oCurrentEvent.Subject + "\n" + oCurrentEvent.GetFormattedIdAndDateTime();
							var builder = new AlertDialog.Builder(Activity);
							builder.SetTitle("Upload");
							builder.SetMessage("Upload this Event Log entry?\n\n" + sSummary);
							builder.SetPositiveButton("Yes", async delegate (object senderAlert, DialogClickEventArgs args)
							{
								// User pressed Yes
								Logger.Trace(string.Format("[RangerAppEventsFragment:UfInitializeForm:ItemClick] Yes Pressed"));
								var oModel = new AppEventModel();
								// The uploaded body is the event description followed by the
								// formatted id and time. Only the result's Success flag is read,
								// to pick the word in the notification title.
								var oExecuteResult = await oModel.RemoteLog(oCurrentEvent.Subject, oCurrentEvent.Description + "\n" + oCurrentEvent.GetFormattedIdAndDateTime());
								var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
								// If no alert manager comes back, the upload still happens but the
								// user gets no result notification.
								if (null != oAlertManager)
								{
									oAlertManager.Notify("Upload " + (oExecuteResult.Success ? "Successful" : "Failed"), 
														 "Event Log entry:\n" + sSummary, 
														 RangerAlertType.Timed, 
														 AlertPriority.Normal);
								}
							});
							// No only closes the dialog; nothing is sent.
							builder.SetNegativeButton("No", delegate (object sender2, DialogClickEventArgs e2)
							{
								// Do nothing
								Logger.Trace(string.Format("[RangerAppEventsFragment:UfInitializeForm:ItemClick] No Pressed"));
							});
							builder.Show();
						}
					}
				};
			}
			catch (Exception e)
			{
				Logger.Trace(string.Format("[RangerAppEventsFragment:UfInitializeForm] EXCEPTION E={0}", e));
			}
		}

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerAppEventsFragment:UfPopulateForm]");
			if (!InitiallyPopulated)
			{
				// The flag is set only after Refresh finishes, so a Refresh that throws is retried
				// on the next populate call.
				await Refresh();
				InitiallyPopulated = true;
			}
		}

		//
		//	Refresh
		//
		protected async Task<bool> Refresh()
		{
			Logger.Trace("[RangerAppEventsFragment:Refresh]");

			ViewCoordinator.ShowGroup(CoordinatedViewType.Activity);
			// Waits 500 ms with the indicator showing before the fetch starts.
			await Task.Delay(TimeSpan.FromMilliseconds(500));

			// Replaces the whole list on each refresh. The click handler reads this same list to
			// map a row position back to its event.
			AppEventList = await new AppEventModel().GetAppEvents(AppEventPriorityType.Verbose);

			var listView = View.FindViewById<ListView>(Resource.Id.appevents_list_fragment_list);
			if (listView != null)
			{
				listView.SetAdapter(new AppEventListAdapter() { AdapterData = AppEventList, AdapterContext = Activity });
			}

			ViewCoordinator.ShowGroup(CoordinatedViewType.Content);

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

			Logger.Trace("[RangerAppEventsFragment:HandleActionBarMenu]");
			if (oItem.ItemId == Resource.Id.ranger_menu_item_refresh)
			{
				// The lambda is not awaited here, so the menu item is reported handled before the
				// reload finishes.
				Activity.RunOnUiThread(async () => { await Refresh(); });
				bHandled = true;
			}

			return bHandled;
		}

		protected class AppEventListAdapter : BaseListCollectionAdapter<AppEvent>
        {
            public override int GetItemViewType(int position)
            {
				return Resource.Layout.ranger_appevents_list_fragment_listitem;
			}

            public override View PopulateView(int iPosition, View oView, ViewGroup parent)
            {
                Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] iPosition=" + iPosition);

				var item = this[iPosition];
				// A null item leaves the row view as it was passed in.
				if (item != null)
				{
					Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] oItem=" + item);

					var text = oView.FindViewById<TextView>(Resource.Id.patrols_list_fragment_listitem_text_line1);
					if (text != null)
					{
						text.Text = item.Subject.ForceString();
					}

					text = oView.FindViewById<TextView>(Resource.Id.patrols_list_fragment_listitem_text_line2);
					if (text != null)
					{
						text.Text = item.Description.ForceString();
					}

					text = oView.FindViewById<TextView>(Resource.Id.patrols_list_fragment_listitem_text_line3);
					if (text != null)
					{
						text.Text = item.GetFormattedIdAndDateTime();
					}
				}

				Logger.Trace("[RangerAppEventsFragment:AppEventListAdapter:PopulateView] Done");
				return oView;
            }
        }
	}
}
