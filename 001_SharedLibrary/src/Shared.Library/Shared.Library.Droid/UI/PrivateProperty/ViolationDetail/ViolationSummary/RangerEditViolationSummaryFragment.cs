/*
 * Edits the vehicle and case details of the current violation inside an Android fragment.
 * UfPopulateForm loads the violation, fills the text fields and builds the color, make/model and
 * state spinner managers with the stored values. Save (the button or the keyboard Go action) runs
 * PerformSave: it reads and validates the form on the UI thread, shows the "Updating" indicator,
 * then sends the update from a thread-pool thread. Success finishes the hosting activity, while
 * failure shows an alert and brings the form back. CurrentViolation and the three managers are
 * shared state set by UfPopulateForm, and saving does nothing until they exist.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.Lists;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.UI.Common;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationSummary
{
    public class RangerEditViolationSummaryFragment : BaseFragment
    {
        /// <summary>
        /// Switches between the form content and the activity indicator shown during a save.
        /// UfInitializeForm registers both groups, PerformSave shows the indicator and SaveFailure
        /// restores the content.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        /// <summary>
        /// The spinner managers stay null until UfPopulateForm loads a violation. PerformSave
        /// treats any null manager as "not ready" and returns without saving.
        /// </summary>
        protected CodeTableSpinnerManager<string, string> m_oVehicleColorListManager;
        protected RangerVehicleMakeModelListManager m_oVehicleMakeModelListManager;
        protected CodeTableSpinnerManager<string, string> m_oStateListManager;

        /// <summary>
        /// When true, UfPopulateForm skips reloading. UfInitializeForm resets it to false each time
        /// the form is set up.
        /// </summary>
        protected bool IsPopulated { get; set; }

        /// <summary>
        /// Loaded by UfPopulateForm and passed unchanged to UpdateViolationDetail as the record
        /// being updated.
        /// </summary>
        protected Violation CurrentViolation { get; set; }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:UfPrepareForm]");
            // attachToRoot is false because the fragment framework attaches the returned view to
            // the container itself.
            return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationsummary_edit_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:UfInitializeForm]");

            IsPopulated = false;

            // Sets the labels of the indicator layout that the Activity group below shows while a
            // save is running.
            RangerActivityIndicatorBuilder oRangerActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View);
            oRangerActivityIndicatorBuilder.SetTopLabel("Updating");
            oRangerActivityIndicatorBuilder.SetBottomLabel("Please Wait...");

            AndroidNavigation oAndroidNavigation = new AndroidNavigation();
            // The cast requires the host to be a BaseFragmentActivity and throws
            // InvalidCastException for any other activity.
            oAndroidNavigation.Activity = (BaseFragmentActivity)Activity;
            m_oViewCoordinator.PlatformNavigation = oAndroidNavigation;

            // The Content group is registered with true and the Activity group with false. The
            // ShowGroup call that follows makes the form visible at startup.
            CoordinatedViewGroup<CoordinatedViewType> oGroupContent = new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView { View = View.FindViewById(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_content_view) }, true);
            m_oViewCoordinator.AddInferHidden(oGroupContent);

            CoordinatedViewGroup<CoordinatedViewType> oGroupActivity = new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView { View = View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) }, false);
            m_oViewCoordinator.AddInferHidden(oGroupActivity);

            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            Button btnSave = View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_save_button);
            if (btnSave != null)
            {
                btnSave.Click += (sender, e) =>
                {
                    // Rapid repeated taps on the same button are dropped, so a double tap cannot
                    // start two saves.
                    if (!EventLimiter.IsEventTooSoon(btnSave))
                    {
                        Logger.Trace("[RangerEditViolationSummaryFragment:UfInitializeForm:Click] Save Clicked!");
                        // Routes the button through KeyboardGo so that a tap and the keyboard Go
                        // action take the same save path.
                        KeyboardGo(null);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:UfPopulateForm]");

            if (!IsPopulated)
            {
                ViolationModel oViolationModel = new ViolationModel();
                // If no violation is returned, the fields stay empty and the managers stay null,
                // so a later Save is ignored.
                CurrentViolation = await oViolationModel.GetViolation();

                if (CurrentViolation != null)
                {
                    Logger.Trace("[RangerEditViolationSummaryFragment:UfPopulateForm] Init spionner manager");
                    SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_licensenumber_edit, CurrentViolation.License, false);
                    SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_year_edit, CurrentViolation.VehicleYear, false);
                    SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_vin_edit, CurrentViolation.Vin, false);
                    SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_casenumber_edit, CurrentViolation.CaseNumber, false);
                    SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_spacelandmark_edit, CurrentViolation.Space, false);

                    Spinner oVehicleColorListSpinner = View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_color_spinner);
                    m_oVehicleColorListManager = new CodeTableSpinnerManager<string, string>(Activity, oVehicleColorListSpinner, new VehicleColorCodeTable(true), Resource.Layout.ranger_shared_spinner_item, Resource.Id.shared_spinner_item_text);

                    Spinner oMasterSpinner = View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_make_spinner);
                    Spinner oDetailSpinner = View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_model_spinner);
                    m_oVehicleMakeModelListManager = new RangerVehicleMakeModelListManager(Activity, oMasterSpinner, oDetailSpinner);

                    Spinner oStateListSpinner = View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_licensestate_spinner);
                    m_oStateListManager = new CodeTableSpinnerManager<string, string>(Activity, oStateListSpinner, new StateCodeTable(true), Resource.Layout.ranger_shared_spinner_item, Resource.Id.shared_spinner_item_text);

                    Logger.Trace("[RangerEditViolationSummaryFragment:UfPopulateForm] Populate Lists");

                    // Each list is populated in turn with the violation's stored value, trimmed of
                    // surrounding spaces so it can match a list entry. A null stored color, make,
                    // model or state would throw here on Trim.
                    await m_oVehicleColorListManager.Populate(new CodeTableElement<string, string>("", CurrentViolation.VehicleColor.Trim()));
                    await m_oVehicleMakeModelListManager.Populate(CurrentViolation.VehicleMake.Trim(), CurrentViolation.VehicleModel.Trim());
                    await m_oStateListManager.Populate(new CodeTableElement<string, string>("", CurrentViolation.LicenseState.Trim()));
                }
            }

            Logger.Trace("[RangerEditViolationSummaryFragment:UfPopulateForm] Complete");
        }

        protected override void KeyboardGo(View oView)
        {
            base.KeyboardGo(oView);
            Logger.Trace("[RangerEditViolationSummaryFragment:KeyboardGo]");
            PerformSave();
        }

        protected void PerformSave()
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:PerformSave]");

            // Guards against Save arriving before UfPopulateForm has built the managers, for
            // example when no violation was found.
            if (m_oVehicleColorListManager == null || m_oVehicleMakeModelListManager == null || m_oStateListManager == null)
            {
                return;
            }

            // A null result means validation failed and the user has already been shown an alert,
            // so nothing more is done.
            EditViolationHelper oHelper = ViolationSavePrepare();
            Logger.Trace("[RangerEditViolationSummaryFragment:PerformSave] oHelper=" + StringUtilities.ForceString(oHelper));

            if (oHelper != null)
            {
                // The indicator is shown on the UI thread before the work is queued, so it is
                // visible for the whole save.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Activity);

                // The update runs on a pool thread to keep the UI responsive. For that reason
                // SaveFailure marshals its UI work back with RunOnUiThread.
                ThreadPool.QueueUserWorkItem(async cb =>
                {
                    await ViolationSaveExecute(oHelper);
                });
            }
        }

        protected EditViolationHelper ViolationSavePrepare()
        {
            // Stays false unless validation passes, so any exit path other than the success branch
            // returns null.
            bool bSuccess = false;
            EditViolationHelper oHelper = null;

            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSavePrepare]");

            try
            {
                oHelper = new EditViolationHelper();
                oHelper.Year = GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_year_edit, "");
                // The stored codes are taken from the selected list elements, not their display
                // text.
                oHelper.Color = m_oVehicleColorListManager.GetSelected().Code;
                oHelper.Make = m_oVehicleMakeModelListManager.GetMasterSelected();
                oHelper.Model = m_oVehicleMakeModelListManager.GetDetailSelected();
                oHelper.VIN = GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_vin_edit, "");
                oHelper.LicenseNumber = GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_licensenumber_edit, "");
                oHelper.LicenseState = m_oStateListManager.GetSelected().Code;
                oHelper.CaseNumber = GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_casenumber_edit, "");
                oHelper.SpaceLandmark = GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationsummary_edit_fragment_spacelandmark_edit, "");

                // Requires at least one identifier: a complete make and model, a license number,
                // or a VIN. For example, Make "Ford" with Model "" and empty license and VIN
                // fails. Make "" with license "ABC123" passes.
                if ((oHelper.Make.Length == 0 || oHelper.Model.Length == 0) && oHelper.LicenseNumber.Length == 0 && oHelper.VIN.Length == 0)
                {
                    string sMessage = "Please enter a Make/Model, a License Number, or a VIN.";

                    var alertDiag = new AlertDialog.Builder(Activity).SetTitle("Validation Error").SetMessage(sMessage).SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSavePrepare] OK Pressed");
                    });
                    alertDiag.Show();
                }
                else
                {
                    bSuccess = true;
                }
            }
            catch (ArgumentException ae)
            {
                // An ArgumentException raised while reading the form is shown as a validation
                // error with its own message, and the helper is discarded.
                var alertDiag = new AlertDialog.Builder(Activity).SetTitle("Validation Error").SetMessage(ae.Message).SetPositiveButton("OK", (senderAlert, args) =>
                {
                    Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSavePrepare] OK Pressed");
                });
                alertDiag.Show();
            }

            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSavePrepare] bSuccess=" + bSuccess.ToString());

            // Callers get either a fully populated helper or null, never a partly validated one.
            return bSuccess ? oHelper : null;
        }

        protected async Task<bool> ViolationSaveExecute(EditViolationHelper oHelper)
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute]");

            ViolationModel oModel = new ViolationModel();
            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute] ===============================================================");
            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute] Execute Update Violation Detail...");
            // Sends every form value along with the loaded violation in one call. The boolean
            // result drives the success or failure branch below.
            ExecuteResult oResult = await oModel.UpdateViolationDetail(CurrentViolation, oHelper.Year, oHelper.Color, oHelper.Make, oHelper.Model, oHelper.VIN, oHelper.LicenseNumber, oHelper.LicenseState, oHelper.CaseNumber, oHelper.SpaceLandmark);
            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute] ...Update Violation Detail Complete!!");
            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute] ===============================================================");

            Logger.Trace("[RangerEditViolationSummaryFragment:ViolationSaveExecute] oResult.Success=" + oResult.Success.ToString());

            if (oResult.Success)
            {
                // SaveSuccess finishes the hosting activity. The indicator is not hidden first
                // because the screen closes.
                SaveSuccess();
            }
            else
            {
                // Passes the error code and message through. Only the message is displayed.
                SaveFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }

            // The returned flag is not used by PerformSave, which discards the task from its
            // queued lambda.
            return oResult.Success;
        }

        protected void SaveSuccess()
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:SaveSuccess]");
            Activity.Finish();
        }

        protected void SaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerEditViolationSummaryFragment:SaveFailure]");

            // SaveFailure is called from the pool thread, and Android dialogs and views may only
            // be touched on the UI thread, so this work is marshalled there.
            Activity.RunOnUiThread(() =>
            {
                var alertDiag = new AlertDialog.Builder(Activity).SetTitle("Save Failure").SetMessage(sErrorMessage).SetPositiveButton("OK", (senderAlert, args) =>
                {
                    Logger.Trace("[EditSummaryFragment:SaveFailure] OK Pressed");
                });
                alertDiag.Show();
                // Shows the form again after the alert so the user can correct the values and
                // retry.
                m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);
            });
        }

        /// <summary>
        /// Holds a snapshot of the form values taken on the UI thread, so the background save never
        /// reads views directly.
        /// </summary>
        protected class EditViolationHelper
        {
            public string Year { get; set; }
            public string Color { get; set; }
            public string Make { get; set; }
            public string Model { get; set; }
            public string VIN { get; set; }
            public string LicenseNumber { get; set; }
            public string LicenseState { get; set; }
            public string CaseNumber { get; set; }
            public string SpaceLandmark { get; set; }
        }
    }
}
