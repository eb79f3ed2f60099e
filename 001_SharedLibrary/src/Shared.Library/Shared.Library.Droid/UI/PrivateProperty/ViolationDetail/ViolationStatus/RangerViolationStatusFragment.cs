/*
 * Shows a violation's status and gives access to editing it. The fragment inflates its layout,
 * wires the edit button to open RangerEditViolationStatusActivity, then loads the current
 * violation through ViolationModel and fills the status, status time, driver notes and description
 * fields. The edit button's visibility comes from the status code table's IsEditable. The same
 * file declares RangerEditViolationTowStatusActivity, an activity that sets the tow status edit
 * layout; its other lifecycle hooks only log.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Droid.UI;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.UI.Common;
using System.Threading.Tasks;
using Android.App;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus
{
    /// <summary>
    /// The three Uf overrides split the work: UfPrepareForm builds the view, UfInitializeForm
    /// attaches handlers, and UfPopulateForm fills in data.
    /// </summary>
    public class RangerViolationStatusFragment : BaseFragment
    {
        public RangerViolationStatusFragment() : base()
        {
            Logger.Trace("[RangerViolationStatusFragment:RangerViolationStatusFragment]");
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerViolationStatusFragment:UfPrepareForm]");
            // Inflating with attachToRoot false returns the layout unattached, leaving it to the
            // fragment machinery to add it to the container.
            return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationstatus_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerViolationStatusFragment:UfInitializeForm]");

            // The button is looked up on the fragment's View; if the layout lacks it, no click
            // handler is attached.
            Button oButtonEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_edit_button);
            if (oButtonEdit != null)
            {
                oButtonEdit.Click += (sender, e) =>
                {
                    // The edit activity is started only when EventLimiter.IsEventTooSoon returns
                    // false for this button.
                    if (!EventLimiter.IsEventTooSoon(oButtonEdit))
                    {
                        Logger.Trace("[RangerViolationStatusFragment:UfInitializeForm] Edit Clicked!");
                        System.Type oActivityType = typeof(RangerEditViolationStatusActivity);
                        Android.Content.Intent intent = new Android.Content.Intent(Activity, oActivityType);
                        StartActivity(intent);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerViolationStatusFragment:UfPopulateForm]");

            ViolationModel oViolationModel = new ViolationModel();
            // GetViolation can return null, and then every field keeps its layout value and the
            // button's visibility is left unchanged.
            Violation oViolation = await oViolationModel.GetViolation();

            if (oViolation != null)
            {
                Logger.Trace("[RangerViolationStatusFragment:UfPopulateForm] oViolation=" + oViolation.ToString());

                string sStatusDisplay = null;
                PPViolationStatusCodeTable oCT = new PPViolationStatusCodeTable(null);
                // A table built with a null code is used here only as a lookup to turn the stored
                // status code into display text.
                sStatusDisplay = oCT.MatchCodeGetDisplay(oViolation.Status);
                // Example: a status code the table does not match gives null from
                // MatchCodeGetDisplay, so the raw code is shown as stored.
                sStatusDisplay = sStatusDisplay == null ? oViolation.Status : sStatusDisplay;
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_status_text, StringUtilities.ForceString(sStatusDisplay), false);

                string sStatusTime = "";
                // With no StatusTime the field is set to an empty string; otherwise it reads as
                // the short time, then " on ", then the short date, both formatted by the current
                // culture.
                if (oViolation.StatusTime.HasValue)
                {
                    sStatusTime = oViolation.StatusTime.Value.ToShortTimeString() + " on " + oViolation.StatusTime.Value.ToShortDateString();
                }
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_statustime_text, sStatusTime, false);
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_drivernotes_text, oViolation.DriverNotes, false);
                SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_violationdescription_text, oViolation.ViolationDescription, false);

                // A second table is built around the violation's own status so IsEditable can
                // answer for that code.
                PPViolationStatusCodeTable oViolationStatusCT = new PPViolationStatusCodeTable(oViolation.Status);
                bool bIsEditable = oViolationStatusCT.IsEditable();

                Button btnEdit = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationstatus_fragment_edit_button);
                if (btnEdit != null)
                {
                    // Invisible hides the button but keeps its space in the layout, unlike Gone.
                    btnEdit.Visibility = bIsEditable ? ViewStates.Visible : ViewStates.Invisible;
                }
            }
        }
    }
    /// <summary>
    /// Edit screen for tow status: only the layout is set at initialisation, and nothing is loaded
    /// into it here.
    /// </summary>
    [Activity(Label = "@string/ranger_pp_violation_tow_status_label", WindowSoftInputMode = SoftInput.AdjustResize, ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class RangerEditViolationTowStatusActivity : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerEditViolationTowStatusActivity:UfInitializeScreen]");
            SetContentView(Resource.Layout.ranger_pp_violationdetail_towstatus_edit_activity);
        }

        /// <summary>
        /// Declared async but awaits nothing, so the method completes synchronously.
        /// </summary>
        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerEditViolationTowStatusActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerEditViolationTowStatusActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerEditViolationTowStatusActivity:UfCleanupScreen]");
        }
    }

}
