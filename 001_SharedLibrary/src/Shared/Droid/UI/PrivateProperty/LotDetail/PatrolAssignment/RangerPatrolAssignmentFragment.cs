/*
 * Shows whether the current lot already has a patrol and offers a button to request one.
 * UfPrepareForm inflates the layout, UfInitializeForm wires the assign button to open
 * RangerPatrolAssignmentRequestActivity, and UfPopulateForm asks PatrolModel for the patrol,
 * writes "Yes" or "No" into the text view and hides the button when a patrol exists.
 * PopulateFirstTime starts true on construction and is cleared once a population pass finishes.
 */
using System;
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
using Shared.Droid;
using System.Threading.Tasks;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolAssignment
{
	public class RangerPatrolAssignmentFragment : BaseFragment
	{
		public RangerPatrolAssignmentFragment(): base()
		{
			Logger.Trace("[RangerPatrolAssignmentFragment:RangerPatrolAssignmentFragment]");
			PopulateFirstTime = true;
		}

		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerPatrolAssignmentFragment:UfPrepareForm]");

			// attachToRoot is false because Android's fragment machinery adds the returned view to
			// the container itself; passing true would give the view a parent before the framework
			// tries to add it.
			return oInflater.Inflate(Resource.Layout.ranger_pp_lotdetail_patrolassignment_fragment, oContainer, false);
		}


		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerPatrolAssignmentFragment:UfInitializeForm]");

			// The button is found through the fragment's View, the layout inflated in
			// UfPrepareForm, so a layout without this id leaves the form with no click handler.
			Button oButtonAssign = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_patrolassignment_fragment_assignment_button);

			if (oButtonAssign != null) 
			{
				oButtonAssign.Click += (sender, e) =>
				{
					if (!EventLimiter.IsEventTooSoon(oButtonAssign))
					{
						Logger.Trace("[RangerPatrolAssignmentFragment:UfInitializeForm] Assign Clicked!");

						Intent oIntent = new Intent(this.Activity, typeof(RangerPatrolAssignmentRequestActivity));
						StartActivity(oIntent);
					};
				};
			}
		}


		protected Boolean PopulateFirstTime { get; set; }

		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerPatrolAssignmentFragment:UfPopulateForm]");

			PropertyModel oModel = new PropertyModel();
			var oLot = await oModel.GetLot();

			PatrolModel oPatrolModel = new PatrolModel();

			// Any non-null result from GetPatrol counts as an existing patrol; the patrol's
			// contents are not inspected here.
			Boolean bHasPatrol = (await oPatrolModel.GetPatrol() != null);

			SetTextViewValue(Resource.Id.ranger_pp_lotdetail_patrolassignment_fragment_assignment_text, (bHasPatrol == true ? "Yes" : "No"), false);

			Button oButtonAssign = View.FindViewById<Button>(Resource.Id.ranger_pp_lotdetail_patrolassignment_fragment_assignment_button);

			if (oButtonAssign != null) 
			{
				// Invisible rather than Gone keeps the space the button occupies in the layout
				// while it cannot be tapped.
				if (bHasPatrol)
					oButtonAssign.Visibility = ViewStates.Invisible;
				else
					oButtonAssign.Visibility = ViewStates.Visible;
			}

			PopulateFirstTime = false;
		}
	}
}
