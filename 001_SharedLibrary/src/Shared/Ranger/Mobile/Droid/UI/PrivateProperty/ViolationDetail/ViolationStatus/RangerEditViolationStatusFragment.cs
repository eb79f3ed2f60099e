/*
 * Lets the user edit a violation's status and driver notes, then save them. UfPrepareForm inflates
 * the layout. UfInitializeForm sets up a view coordinator that switches between the form content
 * and an activity indicator, and wires the save button. UfPopulateForm loads the current violation
 * and fills the notes field and status spinner. A save click goes through KeyboardGo to
 * PerformSave, which shows the indicator and updates the violation on a thread-pool thread. On
 * success it finishes the host activity; on failure it shows a dialog and restores the form.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Droid.UI.Common;
using BririDex.Shared.Droid.UI.Lists;
using Shared.Droid;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.ViolationStatus
{
    public class RangerEditViolationStatusFragment : BaseFragment
    {
        #region [Members]
        /// <summary>
        /// Stays null until UfPopulateForm finds a violation; PerformSave treats a null manager as
        /// a failed save.
        /// </summary>
        protected CodeTableSpinnerManager<string, string> m_oStatusListManager;
        /// <summary>
        /// Switches between the Content group (the form) and the Activity group (the progress
        /// indicator) during the save cycle.
        /// </summary>
        protected ViewCoordinator<BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType>();

        /// <summary>
        /// UfPopulateForm only loads data while this is false; UfInitializeForm resets it each time
        /// the form is initialized.
        /// </summary>
        protected bool IsPopulated { get; set; }
        #endregion

        #region [Implementation: BaseFragment]
        public override Android.Views.View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerEditViolationStatusFragment:UfPrepareForm]");
            return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_violationstatus_edit_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerEditViolationStatusFragment:UfInitializeForm]");
            this.IsPopulated = false;
            (new RangerActivityIndicatorBuilder(this.View))
                .SetTopLabel("Updating")
                .SetBottomLabel("Please Wait...");

            // The cast throws if the host activity is not a BaseFragmentActivity.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)this.Activity };

            var oContentCommon = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_pp_violationdetail_violationstatus_edit_fragment_content_view) };
            var oActivityIndicator = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) };

            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType>(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content, oContentCommon, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType>(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity, oActivityIndicator, false));
            // The form starts visible, with the activity indicator hidden.
            m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);

            var oButtonSave = this.View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_violationstatus_edit_fragment_save_button);
            if (oButtonSave != null)
            {
                oButtonSave.Click += delegate
                {
                    // Clicks that EventLimiter reports as too soon after a previous one are
                    // ignored, so a quick double tap does not queue a second save.
                    if (!EventLimiter.IsEventTooSoon(oButtonSave))
                    {
                        Logger.Trace("[RangerEditViolationStatusFragment:UfInitializeForm:Click] Save Clicked!");
                        // The button passes a null view into KeyboardGo, so the keyboard go action
                        // and the button share the same save path.
                        this.KeyboardGo(null);
                    }
                };
            }
        }

        public async override Task UfPopulateForm()
        {
            Logger.Trace("[RangerEditViolationStatusFragment:UfPopulateForm]");
            if (!this.IsPopulated)
            {
                var oModel = new ViolationModel();
                var oViolation = await oModel.GetViolation();
                // If no violation is returned, the form stays empty and m_oStatusListManager stays
                // null, so any later save reports failure.
                if (oViolation != null)
                {
                    Logger.Trace("[RangerEditViolationStatusFragment:UfPopulateForm] Init spionner manager");
                    this.SetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_edit_fragment_drivernotes_text, oViolation.DriverNotes, false);
                    var oStatusSpinner = this.View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_violationstatus_edit_fragment_status_spinner);
                    m_oStatusListManager = new CodeTableSpinnerManager<string, string>(this.Activity, oStatusSpinner,
                            new PPViolationStatusCodeTable(oViolation.Status),
                            Resource.Layout.ranger_shared_spinner_item,
                            Resource.Id.shared_spinner_item_text);

                    Logger.Trace("[RangerEditViolationStatusFragment:UfPopulateForm] Populate Lists");
                    // Populate is given an element carrying the violation's current status as its
                    // value.
                    await m_oStatusListManager.Populate(new BririDex.Shared.Core.CodeTables.CodeTableElement<string, string>("", oViolation.Status));
                }
            }
            Logger.Trace("[RangerEditViolationStatusFragment:UfPopulateForm] Complete");
        }
        #endregion

        #region [Implementation: IKeyboardGoHandler]
        protected override void KeyboardGo(Android.Views.View oView)
        {
            base.KeyboardGo(oView);
            Logger.Trace("[RangerEditViolationStatusFragment:KeyboardGo]");
            this.PerformSave();
        }
        #endregion

        #region [Methods: Save]
        protected void PerformSave()
        {
            Logger.Trace("[RangerEditViolationStatusFragment:PerformSave]");
            m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity);
            // The save runs off the UI thread. It reloads the violation from the model instead of
            // reusing the instance loaded during populate.
            ThreadPool.QueueUserWorkItem(async delegate
            {
                var oModel = new ViolationModel();
                var oViolation = await oModel.GetViolation();
                // A null spinner manager short-circuits to the failure branch without calling
                // UpdateViolationStatus. The notes default to an empty string when no value is
                // read from the text view.
                if(m_oStatusListManager != null && await oModel.UpdateViolationStatus(oViolation, m_oStatusListManager.GetSelected().Code, this.GetTextViewValue(Resource.Id.ranger_pp_violationdetail_violationstatus_edit_fragment_drivernotes_text, "")))
                {
                    this.SaveSuccess();
                }
                else
                {
                    // SaveFailure does not use the error code; only the message is shown.
                    this.SaveFailure(-1, "Failed to save status");
                }
            });
        }

        protected void SaveSuccess()
        {
            Logger.Trace("[RangerEditViolationStatusFragment:SaveSuccess]");
            this.Activity.Finish();
        }

        protected void SaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerEditViolationStatusFragment:SaveFailure]");
            // This method is called from the thread-pool worker, so the dialog and view changes
            // are marshalled onto the UI thread.
            this.Activity.RunOnUiThread(new Action(() =>
            {
                new AlertDialog.Builder(this.Activity)
                    .SetTitle("Save Failure")
                    .SetMessage(sErrorMessage)
                    .SetPositiveButton("OK", delegate(object senderAlert, DialogClickEventArgs args)
                    {
                        Logger.Trace("[EditSummaryFragment:SaveFailure] OK Pressed");
                    })
                    .Show();
                // Showing the form again after a failure lets the user change the values and save
                // again.
                m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);
            }));
        }
        #endregion
    }
}
