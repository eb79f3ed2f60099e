/*
 * Lets the user request a patrol either for the current lot alone or for every lot of its
 * property. UfInitializeForm registers the content and activity-indicator groups with the view
 * coordinator, shows the content group and wires the submit button. On submit, the checked radio
 * button chooses the scope, PatrolModel sends the request for the lot's CompanyLotID, a timed
 * alert confirms it and the hosting activity closes. UfPopulateForm puts the lot and property
 * names into the two radio labels.
 */
using System;
using System.Threading.Tasks;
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
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations;
using BririDex.Shared.Droid;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolAssignment
{
	public class RangerPatrolAssignmentRequestFragment : BaseFragment
	{
		/// <summary>
		/// Coordinates which of the registered view groups is on screen; each fragment instance has
		/// its own coordinator.
		/// </summary>
		protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();

		protected Boolean IsPopulated { get; set; }


		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerPatrolAssignmentRequestFragment:UfPrepareForm]");

			return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_patrolassignment_request_fragment, oContainer, false);
		}


		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerPatrolAssignmentRequestFragment:UfInitializeForm]");

			IsPopulated = false;

			ActivityIndicatorBuilder oActivityBuilder = new RangerActivityIndicatorBuilder(View).SetTopLabel("Updating").SetBottomLabel("Please Wait...");
			// The host activity must derive from BaseFragmentActivity, otherwise this cast throws
			// InvalidCastException during initialization.
			m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity) this.Activity };
			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = View.FindViewById(Resource.Id.ranger_pp_lotdetail_patrolstatus_edit_fragment_content_view) }, true));
			m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) }, false));
			// Starts with the content group shown, so the form is usable before any request is
			// made.
			m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

			Button oButtonSubmit = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_patrolassignment_request_fragment_submit_button);

			if (oButtonSubmit != null) 
			{
				oButtonSubmit.Click += async (sender, e) =>
				{
					if (!EventLimiter.IsEventTooSoon(oButtonSubmit))
					{
						Logger.Trace("[RangerPatrolAssignmentRequestFragment:UfInitializeForm:Click] Submit Clicked!");

						// Only the "all lots" radio button is read; if it is missing or unchecked
						// the request covers just this lot.
						RadioButton oRadioAllLots = View.FindViewById<RadioButton>(Resource.Id.ranger_pp_lotdetail_patrolassignment_request_fragment_radio_property);

						Boolean bAllLotsForProperty = false;

						if (oRadioAllLots != null && oRadioAllLots.Checked)
						{
							bAllLotsForProperty = true;
						}

						Logger.Trace("[RangerPatrolAssignmentRequestFragment:UfInitializeForm:Click] bAllLotsForProperty=" + bAllLotsForProperty.ToString());

						PropertyModel oModel = new PropertyModel();
						QuameFen.Shared.Core.Database.PrivateProperty.Properties.Lot oLot = await oModel.GetLot();

						// When GetLot returns null no request is sent, no alert appears and the
						// activity stays open.
						if (oLot != null)
						{
							Logger.Trace("[RangerPatrolAssignmentFragment:UfInitializeForm] oLot=" + (oLot == null ? null : oLot.ToString()));

							PatrolModel oPatrolModel = new PatrolModel();

							// Awaited before the alert and Finish, so the confirmation appears and
							// the screen closes only after the request call has completed.
							await oPatrolModel.RequestPatrolAssignment(oLot.CompanyLotID, bAllLotsForProperty);

							IAlertManager<RangerAlertType> oAlertManager = TinyIoC.TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();

							if (oAlertManager != null)
							{
								oAlertManager.Notify("Assignment Requested", "Patrol assignment has been requested.", RangerAlertType.Timed, AlertPriority.Normal, true);
							}

							// Closes the hosting request activity, returning the user to the
							// screen that started it.
							Activity.Finish();
						}
					};
				};
			}
		}


		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerPatrolAssignmentRequestFragment:UfPopulateForm]");

			PropertyModel oModel = new PropertyModel();

			QuameFen.Shared.Core.Database.PrivateProperty.Properties.Lot oLot = await oModel.GetLot();

			// With no lot the radio buttons keep the text from the layout. For a lot named North
			// in property Oak Park, the labels read: Only Lot "North" and All Lots for Property
			// "Oak Park".
			if (oLot != null)
			{
				RadioButton oRadioOnlyLot = View.FindViewById<RadioButton>(Resource.Id.ranger_pp_lotdetail_patrolassignment_request_fragment_radio_lot);
				RadioButton oRadioAllLots = View.FindViewById<RadioButton>(Resource.Id.ranger_pp_lotdetail_patrolassignment_request_fragment_radio_property);

				if (oRadioOnlyLot != null)
				{
					oRadioOnlyLot.Text = "Only Lot \"" + oLot.Name + "\"";
				}

				if (oRadioAllLots != null)
				{
					oRadioAllLots.Text = "All Lots for Property \"" + oLot.PropertyName + "\"";
				}
			}
		}
	}
}
