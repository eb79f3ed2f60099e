/*
 * Shows the tow job details of the current violation and offers an edit button that opens the tow
 * status edit screen. UfPrepareForm inflates the layout, UfInitializeForm wires the button's click
 * handler, and UfPopulateForm fills the text views from the violation that a fresh ViolationModel
 * returns. UfPopulateForm also shows the button only when the model reports the tow job as
 * updatable and the status code table marks the current status as editable. Clicking the button is
 * throttled, and when the tow belongs to a different driver the user must confirm before
 * navigating.
 */
using System;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;

using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus;
using QuameFen.Shared.Core.Models.Types;
using System.Runtime.CompilerServices;
using QuameFen.Shared.Core.CodeTables;

using Shared.Droid;


namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.TowStatus
{
	public class RangerViolationTowStatusFragment : BaseFragment
	{
		public RangerViolationTowStatusFragment() : base()
		{
			Logger.Trace("[RangerViolationTowStatusFragment:RangerViolationTowStatusFragment]");
		}

		// Our Functions
		public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
		{
			Logger.Trace("[RangerViolationTowStatusFragment:UfPrepareForm]");
			// attachToRoot is false because the fragment's view is attached by the fragment
			// machinery; attaching it here as well would add it to the container twice.
			return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_towstatus_fragment, oContainer, false);
		}

		public override void UfInitializeForm(View view, Bundle savedInstanceState)
		{
			Logger.Trace("[RangerViolationTowStatusFragment:UfInitializeForm]");

			// Edit Button
			var oButtonEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_edit_button);
            // A layout without the edit button just skips the wiring; populating later repeats the
            // same null check.
            if (oButtonEdit != null)
            {
                // The handler is attached once here, but UfPopulateForm may later make the button
                // Invisible, and an invisible view receives no clicks.
                oButtonEdit.Click += async (sender, e) =>
                {
                    // Repeated taps on the same button that come too close together are dropped
                    // before any lookup or navigation happens.
                    if (EventLimiter.IsEventTooSoon(oButtonEdit))
                    {
                        return;
                    }

                    await Task.Delay(100);

                    Logger.Trace("[RangerViolationTowStatusFragment:UfInitializeForm] Edit Clicked!");

                    // Ensure Tow is assigned to current driver
                    ViolationModel oViolationModel = new ViolationModel();
                    // The dialog cannot be dismissed by tapping outside it. OK leads to the same
                    // navigation as an unassigned tow, and Cancel only logs, so the user stays on
                    // this screen.
                    if (await oViolationModel.IsViolationAssignedToDifferentDriver())
                    {
                        new Android.App.AlertDialog.Builder(this.Activity)
                            .SetTitle("Edit Tow Status")
                            .SetMessage("This Tow is assigned to a different driver.\n\nAre you sure you want to edit the Tow Status?")
                            .SetCancelable(false)
                            .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args) {
                                Logger.Trace("[RangerViolationTowStatusFragment:Alert] OK");

                                NavigateToEditScreen();
                            })
                            .SetNegativeButton("Cancel", delegate (object senderAlert, DialogClickEventArgs args) {
                                Logger.Trace("[RangerViolationTowStatusFragment:Alert] Cancel");
                            })
                            .Show();
                    }
                    else
                    {
                        NavigateToEditScreen();
                    }
                };
            }
		}

		/// <summary>
		/// The intent carries no extras, so the edit activity has to find the violation on its own.
		/// </summary>
		protected void NavigateToEditScreen()
		{
			// Edit Button
			Intent intent = new Intent(Activity, typeof(ViolationStatus.RangerEditViolationTowStatusActivity));
			StartActivity(intent);
		}

		/// <summary>
		/// When no violation is returned, every field and the edit button's visibility are left as
		/// the layout defines them.
		/// </summary>
		public override async Task UfPopulateForm()
		{
			Logger.Trace("[RangerViolationTowStatusFragment:UfPopulateForm]");

			// Get violation
			ViolationModel oViolationModel = new ViolationModel();
			Violation oViolation = await oViolationModel.GetViolation();

			if (oViolation != null)
			{
				Logger.Trace("[RangerViolationTowStatusFragment:UfPopulateForm] oViolation=" + oViolation);

				var towJobStatusID = oViolation.TowJobStatusID;
				// A status ID that has no match in the code table yields null, which is shown as
				// "Unknown".
				string towJobStatus = new PPTowStatusCodeTable().MatchCodeGetDisplay(towJobStatusID) ?? "Unknown";
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_status_text, StringUtilities.ForceString(towJobStatus), false);

				string towJobStatusTime = "";
				// DateTime.MinValue marks an unset time and shows as blank. Any other time uses
				// DateTime's default ToString format for the current culture.
				if (!oViolation.TowJobStatusTime.Equals(System.DateTime.MinValue))
				{
					towJobStatusTime = oViolation.TowJobStatusTime.ToString();
				}
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_statustime_text, towJobStatusTime, false);
				
                string sLotName = "";
                // Lot IDs of zero or less skip the lot query entirely. For example, TowJobLotID 0
                // shows a blank lot. A positive ID with a null lot list or no matching lot also
                // stays blank.
                if (oViolation.TowJobLotID > 0)
                {
                    Logger.Trace("[RangerViolationTowStatusFragment:UfPopulateForm] oViolation.TowJobLotID=" + oViolation.TowJobLotID);

                    var oLots = await oViolationModel.GetLots();

                    if (oLots != null)
                    {
                        var towJobLot = oLots.FirstOrDefault(lot => lot.ID == oViolation.TowJobLotID);

                        if (towJobLot != null)
                        {
                            sLotName = towJobLot.Description;
                        }
                    }
                }
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_lot_text, sLotName, false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_droppedfee_text, oViolation.GetFormattedDroppedFee(""), false);

				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_ticketnumber_text, oViolation.TowJobTicketNumber, false);
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_drivernotes_text, oViolation.TowJobDriverNotes, false);
				string towJobID = "";
				// A TowJobID of zero or less is treated as no tow job and shown blank rather than
				// as "0".
				if (oViolation.TowJobID > 0)
				{
					towJobID = oViolation.TowJobID.ToString();
				}
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_towjobid_text, towJobID, false);
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_assigneddriver_text, oViolation.TowJobAssignedDriverName, false);
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_assignedtruck_text, oViolation.TowJobAssignedTruckNumber, false);
				SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_assignedstatus_text, oViolation.TowJobHostStatusDescription, false);

				//Determine if the job status is editable, and if tow status is editable
				bool bUpdatabale = await oViolationModel.IsTowJobStatusUpdatable(oViolation);
				bool bVisible = new PPTowStatusCodeTable(oViolation.TowJobStatusID).IsEditable();

				Logger.Trace("[RangerViolationTowStatusFragment:UfPopulateForm] bUpdatabale=" + bUpdatabale);
				Logger.Trace("[RangerViolationTowStatusFragment:UfPopulateForm] bVisible=" + bVisible);
				//Hide the edit button if not updatable
				var oButtonEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_towstatus_fragment_edit_button);
				if (oButtonEdit != null)
				{
					// Invisible hides the button but keeps its space in the layout, so the other
					// views do not shift.
					oButtonEdit.Visibility = (bUpdatabale && bVisible) ? ViewStates.Visible : ViewStates.Invisible;
				}
			}
		}
	}
}
