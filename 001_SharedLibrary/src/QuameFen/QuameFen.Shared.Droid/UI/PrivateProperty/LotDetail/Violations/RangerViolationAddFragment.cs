/*
 * Collects vehicle and violation details from a form and creates one violation record per chosen
 * violation type. UfInitializeForm registers three view groups with a ViewCoordinator and wires
 * the buttons, and UfPopulateForm then builds the spinner managers once, seeding them from the
 * current lot and the overridable LPR hooks. An Add click runs ViolationAddPrepare on the UI
 * thread to validate and build helpers, shows the busy group, and hands the helpers to
 * ViolationAddExecute on a thread-pool thread. Its success or failure handler then posts back to
 * the UI thread, and SelectedContentView, toggled from the action bar, decides which fields are
 * read and what happens after success.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content;
using BririDex.Shared.Core.Diagnostics;
using Android.Preferences;
using System.Threading;
using QuameFen.Shared.Droid.UI.PrivateProperty.Common;
using QuameFen.Shared.Core.CodeTables;
using BririDex.Shared.Core.CodeTables;
using QuameFen.Shared.Droid.UI.Common;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.Lists;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using BririDex.Shared.Core.UI.ViewCoordination;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using BririDex.Shared.Core.Utilities;
using System.Threading.Tasks;
using Android.Support.V4.App;
using Context = Android.Content.Context;
using String = System.String;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using Shared.Droid;
using BririDex.Shared.Droid.UI;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.Violations
{
    /// <summary>
    /// Subclasses can override the virtual hooks below to supply repeat mode, the LPR plate and
    /// state, the first violation type, completion handling and the exit step.
    /// </summary>
    public class RangerViolationAddFragment : BaseFragment
    {
        /// <summary>
        /// Keys of the coordinated view groups: two content layouts and the busy indicator.
        /// </summary>
        protected enum ViolationViewType
        {
            ContentNonRepeat = 1,
            ContentRepeat = 2,
            Activity = 3
        }

        /// <summary>
        /// Shows one registered group at a time; its CurrentID is read to ignore the repeat toggle
        /// while the busy group is up.
        /// </summary>
        protected ViewCoordinator<ViolationViewType> m_oViewCoordinator = new ViewCoordinator<ViolationViewType>();

        /// <summary>
        /// Stays null until the first UfPopulateForm, and that null state is what lets the method
        /// build and populate every spinner manager only once.
        /// </summary>
        protected CodeTableSpinnerManager<string, string> m_oVehicleColorListManager = null;
        protected RangerVehicleMakeModelListManager m_oVehicleMakeModelListManager = null;
        protected CodeTableSpinnerManager<string, string> m_oStateListManager = null;
        protected RangerViolationTypeListManager m_oViolationTypeListManager1 = null;
        protected RangerViolationTypeListManager m_oViolationTypeListManager2 = null;
        protected RangerViolationTypeListManager m_oViolationTypeListManager3 = null;
        /// <summary>
        /// Uppercased physical state of the current lot, or empty; Reset and a repeat-mode success
        /// reselect it in the state spinner, ignoring any LPR state.
        /// </summary>
        protected string DefaultStateForStateList { get; set; }
        /// <summary>
        /// Holds the three violation type managers in spinner order; ViolationAddPrepare indexes 0
        /// to 2 into it, so it must be filled before an add.
        /// </summary>
        protected List<RangerViolationTypeListManager> m_ViolationTypeLists = new List<RangerViolationTypeListManager>();

        /// <summary>
        /// Content group the user last chose; it is restored after the busy indicator and decides
        /// which fields are read into the helpers.
        /// </summary>
        protected ViolationViewType SelectedContentView { get; set; } = ViolationViewType.ContentNonRepeat;

        /// <summary>
        /// Default is false; an override that returns true makes the first populate switch to the
        /// repeat layout.
        /// </summary>
        protected virtual bool GetRepeatMode()
        {
            return false;
        }

        /// <summary>
        /// Plate used to prefill the license number field; null or empty leaves the field
        /// untouched.
        /// </summary>
        protected virtual string GetLprLicensePlate()
        {
            return null;
        }

        /// <summary>
        /// When non-empty, this state replaces the lot default as the state spinner's initial
        /// choice.
        /// </summary>
        protected virtual string GetLprLicenseState()
        {
            return null;
        }

        /// <summary>
        /// Initial selection for the first violation type spinner only; the other two always start
        /// from null.
        /// </summary>
        protected virtual ViolationType GetFirstViolationType()
        {
            return null; 
        }

        /// <summary>
        /// Called after a non-repeat success; by default it closes the hosting activity.
        /// </summary>
        protected virtual void OnReturnToStartingScreen()
        {
            Activity.Finish();
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerViolationAddFragment:UfPrepareForm]");
            // Passing false leaves attaching the inflated view to the fragment framework.
            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_violations_add_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerViolationAddFragment:UfInitializeForm]");
            RangerActivityIndicatorBuilder oActivityIndicatorBuilder = new RangerActivityIndicatorBuilder(View);
            oActivityIndicatorBuilder.SetTopLabel("Adding").SetBottomLabel("Please Wait...");
            // The host activity must be a BaseFragmentActivity, otherwise this cast throws an
            // InvalidCastException.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)this.Activity };
            AndroidView oContentView = new AndroidView() { View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_content_view) };
            AndroidView oContentRepeatModeView = new AndroidView() { View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_repeat_fields_view) };
            AndroidView oContentNonRepeatModeView = new AndroidView() { View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_norepeat_fields_view) };
            AndroidView oActivityView = new AndroidView() { View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main) };
            AndroidView oAddNextButton = new AndroidView() { View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_add_next_button) };
            AndroidView oAddButton = new AndroidView() { View = View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_add_button) };
            // The full layout lists the shared content, both field panels and the Add button,
            // while the repeat layout lists only the shared content, the repeat panel and the
            // Add/Next button.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<ViolationViewType>(ViolationViewType.ContentNonRepeat, new List<IPlatformView>() { oContentView, oContentNonRepeatModeView, oContentRepeatModeView, oAddButton }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<ViolationViewType>(ViolationViewType.ContentRepeat, new List<IPlatformView>() { oContentView, oContentRepeatModeView, oAddNextButton }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<ViolationViewType>(ViolationViewType.Activity, new List<IPlatformView>() { oActivityView }, false));
            // Starts in SelectedContentView, which is ContentNonRepeat unless it was changed
            // first; UfPopulateForm may switch it to repeat afterwards.
            m_oViewCoordinator.ShowGroup(SelectedContentView);

            // Add/Next and Add run the same add path; they differ only in which content group
            // shows them.
            Button oButtonAddNext = View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_add_next_button);
            if (oButtonAddNext != null)
            {
                oButtonAddNext.Click += (a, c) =>
                    {
                        // A click is dropped when EventLimiter.IsEventTooSoon returns true for
                        // this button, before any add work starts.
                        if (!EventLimiter.IsEventTooSoon(oButtonAddNext))
                        {
                            Logger.Trace("[RangerViolationAddFragment:UfInitializeForm:Click] Add/Next Clicked!");
                            this.HideKeyboard();
                            this.PerformAddViolation();
                        }
                    };
            }

            Button oButtonAdd = View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_add_button);
            if (oButtonAdd != null)
            {
                oButtonAdd.Click += (a, c) =>
                    {
                        if (!EventLimiter.IsEventTooSoon(oButtonAdd))
                        {
                            Logger.Trace("[RangerViolationAddFragment:UfInitializeForm:Click] Add Clicked!");
                            this.HideKeyboard();
                            this.PerformAddViolation();
                        }
                    };
            }

            Button oButtonReset = View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_reset_button);
            if (oButtonReset != null)
            {
                oButtonReset.Click += (a, c) =>
                    {
                        if (!EventLimiter.IsEventTooSoon(oButtonReset))
                        {
                            Logger.Trace("[RangerViolationAddFragment:UfInitializeForm:Click] Reset Clicked!");
                            this.HideKeyboard();
                            // Clears the edit texts under the fragment view, then restores the
                            // spinners: state goes back to the lot default rather than any LPR
                            // state, color to the empty element, and make/model to its reset
                            // state.
                            ClearEditTextValues(View as ViewGroup);
                            m_oStateListManager?.SetSelected(new CodeTableElement<string, string>("", DefaultStateForStateList));
                            m_oVehicleColorListManager?.SetSelected(new CodeTableElement<string, string>("", ""));
                            m_oVehicleMakeModelListManager.ResetSelected();
                        }
                    };
            }

        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerViolationAddFragment:UfPopulateForm]");
            // Repeat mode is applied only on the first populate, because later calls skip the
            // whole block below once the managers exist.
            bool bIsRepeatMode = GetRepeatMode();

            // The color manager doubles as the first-run flag, so spinner setup, the lot lookup
            // and the LPR prefill run once per fragment instance.
            if (m_oVehicleColorListManager == null)
            {
                if (bIsRepeatMode)
                {
                    // The group is shown here directly, since UfInitializeForm has already
                    // displayed the non-repeat default.
                    SelectedContentView = ViolationViewType.ContentRepeat;
                    m_oViewCoordinator.ShowGroup(SelectedContentView);
                }
                
                m_oVehicleColorListManager = new CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_color_spinner), new VehicleColorCodeTable(true), global::Shared.Droid.Resource.Layout.ranger_shared_spinner_item, global::Shared.Droid.Resource.Id.shared_spinner_item_text);
                m_oVehicleMakeModelListManager = new RangerVehicleMakeModelListManager(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_make_spinner), View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_model_spinner));
                m_oStateListManager = new CodeTableSpinnerManager<string, string>(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_licensestate_spinner), new StateCodeTable(true), global::Shared.Droid.Resource.Layout.ranger_shared_spinner_item, global::Shared.Droid.Resource.Id.shared_spinner_item_text);
                m_oViolationTypeListManager1 = new RangerViolationTypeListManager(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_violationtype_spinner1), true);
                m_oViolationTypeListManager2 = new RangerViolationTypeListManager(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_violationtype_spinner2), true);
                m_oViolationTypeListManager3 = new RangerViolationTypeListManager(Activity, View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_violationtype_spinner3), true);

                // Cleared first so the list holds exactly the three managers, in spinner order,
                // even if it already had entries.
                m_ViolationTypeLists.Clear();
                m_ViolationTypeLists.Add(m_oViolationTypeListManager1);
                m_ViolationTypeLists.Add(m_oViolationTypeListManager2);
                m_ViolationTypeLists.Add(m_oViolationTypeListManager3);

                Logger.Trace("[RangerViolationAddFragment:UfPopulateForm] Get State for current Lot");
                PropertyModel oPropertyModel = new PropertyModel();
                // The lot may be null, and the null-conditional checks keep the default state
                // empty in that case.
                Lot oLot = await oPropertyModel.GetLot();
                DefaultStateForStateList = "";

                if (!string.IsNullOrWhiteSpace(oLot?.PhysicalState))
                {
                    // For example, a PhysicalState of "ca" becomes "CA".
                    DefaultStateForStateList = oLot.PhysicalState.ToUpper();
                }

                Logger.Trace("[RangerViolationAddFragment:UfPopulateForm] DefaultStateForStateList=" + DefaultStateForStateList + ", oLot?.PhysicalState=" + oLot?.PhysicalState);

                string initialLicenseState = DefaultStateForStateList;

                // The LPR state wins only for the spinner's initial choice; for example, a lot in
                // CA with an LPR state of NV starts at NV, and Reset returns to CA.
                string lprLicenseState = this.GetLprLicenseState();
                if (!string.IsNullOrEmpty(lprLicenseState))
                {
                    initialLicenseState = lprLicenseState;                
                }

                string lprLicensePlate = this.GetLprLicensePlate();
                if (!string.IsNullOrEmpty(lprLicensePlate))
                {
                    SetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit, lprLicensePlate);
                }

                Logger.Trace($"[RangerViolationAddFragment:UfPopulateForm] lprLicensePlate={lprLicensePlate}, lprLicenseState={lprLicenseState}");
                Logger.Trace($"[RangerViolationAddFragment:UfPopulateForm] initialLicenseState={initialLicenseState}");

                // Color and make/model start with no selection; each populate is awaited before
                // the next one begins.
                await m_oVehicleColorListManager.Populate(new CodeTableElement<string, string>("", ""));
                await m_oVehicleMakeModelListManager.Populate("", null);
                await m_oStateListManager.Populate(new CodeTableElement<string, string>("", initialLicenseState));
                
                // Only the first violation type spinner gets GetFirstViolationType, and spinners 2
                // and 3 start from null.
                foreach (RangerViolationTypeListManager oListManager in m_ViolationTypeLists)
                {
                    if (oListManager == m_oViolationTypeListManager1)
                    {
                        await oListManager.Populate(GetFirstViolationType());
                    }
                    else
                    {
                        await oListManager.Populate(null);
                    }
                }
            }
        }

        public override async Task UfRefreshForm()
        {
            // Refreshes are ignored, so entered text and spinner selections are not reloaded after
            // the first populate.
            Logger.Trace("[RangerViolationAddFragment:UfRefreshForm] DO NOTHING. EAT THE REFRESH EVENT.");
        }

        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            return global::Shared.Droid.Resource.Menu.ranger_menu_repeat;
        }

        /// <summary>
        /// Handles only the repeat item, flipping SelectedContentView between the two content
        /// groups and returning true; any other item returns false.
        /// </summary>
        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bConsumeEvent = false;
            Logger.Trace("[RangerViolationAddFragment:HandleActionBarMenu]");
            if (oItem.ItemId == global::Shared.Droid.Resource.Id.ranger_menu_item_repeat)
            {
                if (m_oViewCoordinator.CurrentID != ViolationViewType.Activity)
                {
                    //ignore clicks on Repeat while Activity
                    Logger.Trace("[RangerViolationAddFragment:HandleActionBarMenu] Toggle Repeat Mode");
                    if (SelectedContentView == ViolationViewType.ContentNonRepeat)
                    {
                        SelectedContentView = ViolationViewType.ContentRepeat;
                    }
                    else
                    {
                        SelectedContentView = ViolationViewType.ContentNonRepeat;
                    }
                    Logger.Trace("[RangerViolationAddFragment:HandleActionBarMenu] SelectedContentView=" + SelectedContentView.ToString());
                    m_oViewCoordinator.ShowGroup(SelectedContentView);
                }
                // The repeat item is consumed even when the toggle was skipped while the busy
                // group was showing.
                bConsumeEvent = true;
            }
            return bConsumeEvent;
        }

        /// <summary>
        /// Validation runs on the calling UI thread; a null or empty result means a dialog was
        /// shown or nothing qualified, and the form stays as it is.
        /// </summary>
        protected void PerformAddViolation()
        {
            Logger.Trace("[RangerViolationAddFragment:PerformAddViolation]");
            List<AddViolationHelper> oHelperList = ViolationAddPrepare();
            Logger.Trace("[RangerViolationAddFragment:PerformAddViolation] oHelperList=" + StringUtilities.ForceString(oHelperList));
            if (oHelperList != null && oHelperList.Count > 0)
            {
                // The busy group is shown before the background work starts; the success or
                // failure handler later replaces it.
                m_oViewCoordinator.ShowGroup(ViolationViewType.Activity);
                // The create calls run on a thread-pool thread, so the result handlers use
                // RunOnUiThread before they touch any view.
                ThreadPool.QueueUserWorkItem
                (
                    new WaitCallback(async cb =>
                    {
                        await this.ViolationAddExecute(oHelperList);
                    })
                );
            }
        }

        /// <summary>
        /// Snapshot of the form values for one violation; one instance is made per chosen violation
        /// type, and all of them carry the same vehicle fields.
        /// </summary>
        protected class AddViolationHelper
        {
            public string Year { get; set; }
            public string Color { get; set; }
            public string Make { get; set; }
            public string Model { get; set; }
            public string LicenseNumber { get; set; }
            public string LicenseState { get; set; }
            public string VIN { get; set; }
            public long ViolationTypeID { get; set; }
            public string ViolationTypeDescription { get; set; }
            public string SpaceLandmark { get; set; }
            public string DriverNotes { get; set; }
            public bool IsTowNow { get; set; }
        }

        /// <summary>
        /// Builds one helper per spinner whose selection has a nonzero ViolationTypeID, reading
        /// vehicle fields according to SelectedContentView. It returns null after showing a dialog
        /// when validation fails or an ArgumentException is thrown. For example, types chosen in
        /// spinners 1 and 3 give two helpers with identical vehicle data.
        /// </summary>
        protected List<AddViolationHelper> ViolationAddPrepare()
        {
            bool bSuccess = false;
            List<AddViolationHelper> oHelperList = new List<AddViolationHelper>();
            Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare]");
            try
            {
                // The fixed count of three matches the managers added in UfPopulateForm, and a
                // ViolationTypeID of zero marks a spinner with nothing chosen.
                for (int i = 0; i < 3; ++i)
                {
                    if (m_ViolationTypeLists[i].GetSelected().ViolationTypeID != 0)
                    {
                        AddViolationHelper oHelper = new AddViolationHelper();
                        if (SelectedContentView == ViolationViewType.ContentRepeat)
                        {
                            // Repeat mode reads only color, plate and state and blanks every other
                            // field, so the make/model check below always falls through to the
                            // plate check.
                            oHelper.Year = "";
                            oHelper.Color = m_oVehicleColorListManager.GetSelected().Code;
                            oHelper.Make = "";
                            oHelper.Model = "";
                            oHelper.LicenseNumber = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit);
                            oHelper.LicenseState = m_oStateListManager.GetSelected().Code;
                            oHelper.VIN = "";
                            oHelper.ViolationTypeID = m_ViolationTypeLists[i].GetSelected().ViolationTypeID;
                            oHelper.ViolationTypeDescription = m_ViolationTypeLists[i].GetSelected().Description;
                            oHelper.SpaceLandmark = "";
                            oHelper.IsTowNow = false;
                            oHelper.DriverNotes = "";
                        }
                        else
                        {
                            
                            oHelper.Year = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_year_edit);
                            oHelper.Color = m_oVehicleColorListManager.GetSelected().Code;
                            oHelper.Make = m_oVehicleMakeModelListManager.GetMasterSelected();
                            oHelper.Model = m_oVehicleMakeModelListManager.GetDetailSelected();
                            oHelper.LicenseNumber = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit);
                            oHelper.LicenseState = m_oStateListManager.GetSelected().Code;
                            oHelper.VIN = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_vin_edit);
                            oHelper.ViolationTypeID = m_ViolationTypeLists[i].GetSelected().ViolationTypeID;
                            oHelper.ViolationTypeDescription = m_ViolationTypeLists[i].GetSelected().Description;
                            oHelper.SpaceLandmark = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_spacelandmark_edit);
                            oHelper.IsTowNow = false;
                            oHelper.DriverNotes = GetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_drivernotes_edit);
                        }
                        Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] oHelper=" + StringUtilities.GetProperties(oHelper));
                        oHelperList.Add(oHelper);
                    }
                }

                if (oHelperList.Count > 0)
                {
                    // Only the first helper is checked, since every helper holds the same vehicle
                    // values. A record passes with both make and model, or with a plate or a VIN;
                    // a make with no model and an empty plate and VIN is rejected.
                    if (oHelperList[0].Make.Length == 0 || oHelperList[0].Model.Length == 0)
                    {
                        if (oHelperList[0].LicenseNumber.Length == 0 && oHelperList[0].VIN.Length == 0)
                        {
                            String strErrorMessage;
                            strErrorMessage = "Please enter a Make/Model, a License Number, or a VIN.";

                            // In repeat mode make, model and VIN are blank, so only the plate can
                            // satisfy the check, and the message says only that.
                            if (SelectedContentView == ViolationViewType.ContentRepeat)
                            {
                                strErrorMessage = "Please enter a License Number.";
                            }
                            AlertDialog.Builder oAlertDialogBuilder = new AlertDialog.Builder(Activity);
                            AlertDialog oAlertDialog = oAlertDialogBuilder
                            .SetTitle("Validation Error")
                            .SetMessage(strErrorMessage)
                            .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args)
                            {
                                Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] OK Pressed");
                            })
                            .Show();
                            Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] bSuccess=" + bSuccess.ToString());
                            return null;
                        }
                    }
                }

                // An empty list here means no spinner had a nonzero ID, that is, no violation type
                // was chosen.
                if (oHelperList.Count == 0 || oHelperList[0].ViolationTypeID == 0)
                {
                    AlertDialog.Builder oAlertDialogBuilder = new AlertDialog.Builder(Activity);
                    AlertDialog oAlertDialog = oAlertDialogBuilder
                    .SetTitle("Validation Error")
                    .SetMessage("Please choose a Violation Type.")
                    .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args)
                    {
                        Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] OK Pressed");
                    })
                    .Show();
                    Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] bSuccess=" + bSuccess.ToString());
                    return null;
                }

                bSuccess = true;
            }
            catch (ArgumentException oArgumentException)
            {
                AlertDialog.Builder oAlertDialogBuilder = new AlertDialog.Builder(Activity);
                AlertDialog oAlertDialog = oAlertDialogBuilder
                .SetTitle("Validation Error")
                .SetMessage(oArgumentException.Message)
                .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args)
                {
                    Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] OK Pressed");
                })
                .Show();
            }

            Logger.Trace("[RangerViolationAddFragment:ViolationAddPrepare] bSuccess=" + bSuccess.ToString());

            if (!bSuccess)
            {
                return null;
            }

            return oHelperList;
        }

        /// <summary>
        /// Creates each violation in list order, awaiting each before the next, and reduces the
        /// results to one: the first result, replaced only by the first failure. For example,
        /// results of success, failure, failure keep the second, and success, success keeps the
        /// first. It expects a non-empty list, since oResult is read after the loop.
        /// </summary>
        protected async Task<bool> ViolationAddExecute(List<AddViolationHelper> oHelperList)
        {
            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute]");

            ViolationModel oViolationModel = new ViolationModel();

            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute] ===============================================================");
            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute] Execute Add Violation...");

            ExecuteResult oResult = null;
            foreach (AddViolationHelper addViolationHelper in oHelperList)
            {
                ExecuteResult oTempResult = await oViolationModel.CreateViolation(
                    addViolationHelper.Year, addViolationHelper.Color, addViolationHelper.Make, addViolationHelper.Model,
                    addViolationHelper.LicenseNumber, addViolationHelper.LicenseState, addViolationHelper.VIN,
                    addViolationHelper.ViolationTypeID, addViolationHelper.ViolationTypeDescription, addViolationHelper.SpaceLandmark,
                    addViolationHelper.IsTowNow, addViolationHelper.DriverNotes);

                // Because && binds tighter than ||, this reads as oResult == null || (oResult
                // succeeded && this one failed).
                if (oResult == null || oResult.Success == true && oTempResult.Success == false)
                {
                    oResult = oTempResult;
                }
            }

            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute] ...Violation Add Complete!!");
            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute] ===============================================================");
            Logger.Trace("[RangerViolationAddFragment:ViolationAddExecute] oResult.Success= " + oResult.Success.ToString());

            // A failure is reported even if earlier violations in the list were created, and
            // nothing here removes those.
            if (oResult.Success == true)
            {
                this.ViolationAddSuccess();
            }
            else
            {
                this.ViolationAddFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
            return oResult.Success;
        }

        /// <summary>
        /// Called on the UI thread after a success with the mode and the first spinner's selection;
        /// it does nothing by default.
        /// </summary>
        protected virtual void OnComplete(bool isRepeatMode, ViolationType violationType)
        {
        }

        /// <summary>
        /// Posts to the UI thread because it is reached from the thread-pool work.
        /// </summary>
        protected void ViolationAddSuccess()
        {
            Logger.Trace("[RangerViolationAddFragment:ViolationAddSuccess]");
            Activity.RunOnUiThread(delegate ()
            {
                Logger.Trace("[RangerViolationAddFragment:ViolationAddSuccess] Violation Added");
                // The repeat branch clears the plate and focuses it, resets the state to the lot
                // default when there is one, resets color to empty, restores the content group and
                // then finishes the activity. The non-repeat branch leaves the exit to
                // OnReturnToStartingScreen.
                if (SelectedContentView == ViolationViewType.ContentRepeat)
                {
                    Logger.Trace("[RangerViolationAddFragment:ViolationAddSuccess] Repeat");
                    // Reports the first spinner's selection as the violation type.
                    this.OnComplete(true, this.m_oViolationTypeListManager1.GetSelected());
                    EditText oLicenceNumberEdit = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit);
                    if (oLicenceNumberEdit != null)
                    {
                        oLicenceNumberEdit.Text = "";
                        oLicenceNumberEdit.RequestFocus();
                    }
                    if (!string.IsNullOrWhiteSpace(this.DefaultStateForStateList))
                    {
                        m_oStateListManager?.SetSelected(new CodeTableElement<string, string>("", DefaultStateForStateList));
                    }
                    m_oVehicleColorListManager?.SetSelected(new CodeTableElement<string, string>("", ""));
                    this.m_oViewCoordinator.ShowGroup(this.SelectedContentView);
                    this.Activity.Finish();
                }
                else
                {
                    Logger.Trace("[RangerViolationAddFragment:ViolationAddSuccess] Do Not Repeat");
                    this.OnComplete(false, this.m_oViolationTypeListManager1.GetSelected());
                    this.OnReturnToStartingScreen();
                }
            });
        }

        /// <summary>
        /// Shows the error message and moves from the busy indicator back to the last chosen
        /// content group, keeping the form values so the user can try again.
        /// </summary>
        protected void ViolationAddFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerViolationAddFragment:ViolationAddFailure]");
            Activity.RunOnUiThread(delegate ()
            {
                AlertDialog.Builder oAlertDialogBuilder = new AlertDialog.Builder(Activity);
                AlertDialog oAlertDialog = oAlertDialogBuilder
                .SetTitle("Violation Not Added")
                .SetMessage(sErrorMessage)
                .SetPositiveButton("OK", delegate (object senderAlert, DialogClickEventArgs args)
                {
                    Logger.Trace("[ViolationAddFragment:ViolationAddFailure] OK Pressed");
                })
                .Show();
                m_oViewCoordinator.ShowGroup(SelectedContentView);
            });
        }
    }
}
