/*
 * Shows a read-only summary of the current violation and offers editing. The fragment inflates its
 * layout, wires the edit button to open RangerEditViolationSummaryActivity, then loads the
 * violation through ViolationModel. It fills the ID, vehicle, VIN, plate, case number, space,
 * tow-now switch, description and address fields. Offline violations show "Not Available" instead
 * of an ID, and the edit button is removed from the layout for offline or deleted violations.
 */
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using Shared.Droid;

using Object = Java.Lang.Object;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationSummary
{
    public class RangerViolationSummaryFragment : BaseFragment
    {
        public RangerViolationSummaryFragment() : base()
        {
            Logger.Trace("[RangerViolationSummaryFragment:RangerViolationSummaryFragment]");
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerViolationSummaryFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationsummary_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerViolationSummaryFragment:UfInitializeForm]");

            // The button is looked up on the fragment's View; when it is absent, no handler is
            // added.
            Button oButtonEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_edit_button);

            if (oButtonEdit != null)
            {
                oButtonEdit.Click += (sender, e) =>
                {
                    // The edit activity is launched only when EventLimiter.IsEventTooSoon returns
                    // false for this button.
                    if (!EventLimiter.IsEventTooSoon(oButtonEdit))
                    {
                        Logger.Trace("[RangerViolationSummaryFragment:UfInitializeForm] Edit Clicked!");
                        System.Type oActivityType = typeof(RangerEditViolationSummaryActivity);
                        Android.Content.Intent intent = new Android.Content.Intent(Activity, oActivityType);
                        StartActivity(intent);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerViolationSummaryFragment:UfPopulateForm]");
            ViolationModel oViolationModel = new ViolationModel();
            // When GetViolation returns null, every field keeps its layout value and the button's
            // visibility is left unchanged.
            Violation oViolation = await oViolationModel.GetViolation();

            if (oViolation != null)
            {
                string sViolationID = null;
                // An offline violation's ViolationID is not shown; the placeholder text replaces
                // it.
                if (!oViolation.IsOfflineViolation())
                {
                    sViolationID = oViolation.ViolationID.ToString();
                }
                else
                {
                    sViolationID = "Not Available";
                }

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_violationid_text, StringUtilities.ForceString(sViolationID), false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_vehicledescription_text, oViolation.VehicleDescription, false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_vin_text, oViolation.Vin, false);

                // The plate and address are formatted by Violation itself, each call given the
                // placeholder text for this screen.
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_licenseplate_text, oViolation.GetFormattedLicensePlate("No License Plate"), false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_casenumber_text, oViolation.CaseNumber, false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_spacelandmark_text, oViolation.Space, false);

                // Unlike the text fields, the tow-now switch is set with true as its final
                // argument.
                SetSwitchValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_townow_switch, oViolation.IsTowNow, true);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_violationdescription_text, oViolation.ViolationDescription, false);

                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_violationaddress_text, oViolation.GetFormattedAddress("No Address"), false);

                Button btnEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationsummary_fragment_edit_button);

                if (btnEdit != null)
                {
                    // Offline and deleted violations share one rule: no editing from this screen.
                    if (oViolation.IsOfflineViolation() || oViolation.IsDeleted)
                    {
                        Logger.Trace("[RangerViolationSummaryFragment:UfPopulateForm] Edit DISABLED.  Offline or Deleted.");
                        // Gone removes the button and the space it takes, whereas the status
                        // fragment uses Invisible.
                        btnEdit.Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        // Visible is set explicitly so a violation that can be edited shows the
                        // button even after an earlier populate hid it.
                        btnEdit.Visibility = ViewStates.Visible;
                    }
                }
            }
        }
    }
}
