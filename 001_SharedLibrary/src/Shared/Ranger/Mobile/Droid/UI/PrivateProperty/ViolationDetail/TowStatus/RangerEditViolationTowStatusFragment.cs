/*
 * Edits the tow-job status of the current violation. A status spinner is filled from a code table
 * seeded with the violation's current status, and each selection uses a view coordinator to pick
 * which extra panel appears next to the common one: dropped fee, lot picker or ticket number.
 * Saving, from the button or the keyboard go action, shows the activity indicator and copies only
 * the fields that apply to the chosen status into a SaveRequest. That request is sent to
 * ViolationModel.UpdateTowJobStatus on a thread-pool thread. Success finishes the host activity,
 * while failure shows an alert and restores the group held in CurrentContentViewType.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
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

namespace QuameFen.Shared.Droid.UI.PrivateProperty.ViolationDetail.TowStatus
{
    public partial class RangerEditViolationTowStatusFragment : BaseFragment
    {
        #region [Class: SaveRequest]     
        /// <summary>
        /// Snapshot of the form values, taken on the UI thread by SavePrepare, so SaveExecute can
        /// run on a worker thread without reading any views; fields that do not apply to the chosen
        /// status stay null.
        /// </summary>
        protected class SaveRequest
        {
            public long TowStatusID { get; set; }
            public string DroppedFee { get; set; }
            public long? LotID { get; set; }
            public string TicketNumber { get; set; }
            public string DriverNotes { get; set; }
        }        
        #endregion
    }
    
    public partial class RangerEditViolationTowStatusFragment : BaseFragment
    {
        #region [Enumeration: TowStatusCoordinatedViewType]
        /// <summary>
        /// Keys for the view coordinator's groups: each ContentCommon value names a set of panels
        /// shown together, and Activity names the group holding only the busy indicator used during
        /// a save.
        /// </summary>
        public enum TowStatusCoordinatedViewType
        {
            ContentCommon = 1,
            ContentCommonPlusHooked = 2,
            ContentCommonPlusDropped = 3,
            ContentCommonPlusQuickClear = 4,
            Activity = 5,            
        }
        #endregion
    }
    
    public partial class RangerEditViolationTowStatusFragment : BaseFragment
    {
        #region [Members]
        /// <summary>
        /// Created in UfPopulateForm only when a violation loads and the status spinner exists;
        /// until then StatusChanged does nothing, and SavePrepare expects it to be set.
        /// </summary>
        protected CodeTableSpinnerManager<string, long> m_oStatusListManager;
        /// <summary>
        /// Created in UfInitializeForm when the lot spinner is found, and filled later in
        /// UfPopulateForm.
        /// </summary>
        protected RangerLotListManager m_oLotListManager;
        protected ViewCoordinator<TowStatusCoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<TowStatusCoordinatedViewType>();
        /// <summary>
        /// Last content group chosen by StatusChanged; SaveFailure shows it again after the
        /// indicator. It starts as ContentCommon, though UfInitializeForm first shows
        /// ContentCommonPlusDropped.
        /// </summary>
        protected TowStatusCoordinatedViewType CurrentContentViewType = TowStatusCoordinatedViewType.ContentCommon;

        /// <summary>
        /// Reset to false in UfInitializeForm; UfPopulateForm loads the violation and lists only
        /// while it is false.
        /// </summary>
        protected bool IsPopulated { get; set; }
        #endregion

        #region [Implementation: BaseFragment]
        public override Android.Views.View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:UfPrepareForm]");
            // Inflates with attachToRoot false, so the returned view is not added to oContainer
            // here.
            return oInflater.Inflate(Resource.Layout.ranger_pp_violationdetail_towstatus_edit_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:UfInitializeForm]");
            this.IsPopulated = false;
            (new RangerActivityIndicatorBuilder(this.View))
                .SetTopLabel("Updating")
                .SetBottomLabel("Please Wait...");

            // The host activity must be a BaseFragmentActivity, or this cast fails.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation() { Activity = (BaseFragmentActivity)this.Activity };

            // Wraps each panel of the inflated layout so it can be placed in coordinator groups;
            // the common panel is reused in every content group.
            var oActivityIndicator = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_shared_activityindicator_main) };
            var oContentCommon = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_content_view) };
            var oContentLotPicker = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_lot_content_view) };
            var oContentDroppedFee = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_droppedfee_content_view) };
            var oContentTicketNumber = new AndroidView() { View = this.View.FindViewById(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_ticketnumber_content_view) };

            // Each content group pairs the common panel with at most one extra panel, so changing
            // groups only swaps that extra.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<TowStatusCoordinatedViewType>(TowStatusCoordinatedViewType.ContentCommon,
                new List<IPlatformView>() { oContentCommon },
                true)
            );
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<TowStatusCoordinatedViewType>(TowStatusCoordinatedViewType.ContentCommonPlusHooked,
                new List<IPlatformView>() { oContentCommon, oContentDroppedFee },
                true)
            );
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<TowStatusCoordinatedViewType>(TowStatusCoordinatedViewType.ContentCommonPlusDropped,
                new List<IPlatformView>() { oContentCommon, oContentLotPicker },
                true)
            );
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<TowStatusCoordinatedViewType>(TowStatusCoordinatedViewType.ContentCommonPlusQuickClear,
                new List<IPlatformView>() { oContentCommon, oContentTicketNumber },
                true));
            // The Activity group holds the indicator alone and none of the content panels.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<TowStatusCoordinatedViewType>(TowStatusCoordinatedViewType.Activity, oActivityIndicator, false));
            // Shows the common panel with the lot picker before any status is known; StatusChanged
            // replaces this once the status spinner is filled.
            m_oViewCoordinator.ShowGroup(TowStatusCoordinatedViewType.ContentCommonPlusDropped);

            var oButtonSave = this.View.FindViewById<Button>(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_save_button);
            if (oButtonSave != null)
            {
                // The button goes through KeyboardGo, so a tap and the keyboard go action share
                // one save path. Clicks that EventLimiter reports as too soon are ignored.
                oButtonSave.Click += delegate 
                {
                    if (!EventLimiter.IsEventTooSoon(oButtonSave))
                    {
                        Logger.Trace("[RangerEditViolationTowStatusFragment:UfInitializeForm:Click] Save Clicked!");
                        this.KeyboardGo(null);
                    }
                };
            }

            var oLotSpinner = this.View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_lot_spinner);
            if (oLotSpinner != null)
            {
                // If the lot spinner is missing, m_oLotListManager stays null.
                m_oLotListManager = new RangerLotListManager(this.Activity, oLotSpinner, false);
            }
        }

        public async override Task UfPopulateForm()
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:UfPopulateForm]");
            if (!this.IsPopulated)
            {
                // If no violation comes back, the status spinner and its handler are never set up,
                // so m_oStatusListManager remains null.
                var oModel = new ViolationModel();
                var oViolation = await oModel.GetViolation();
                if (oViolation != null)
                {
                    Logger.Trace("[RangerEditViolationTowStatusFragment:UfPopulateForm] Init spinner manager");
                    this.SetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_drivernotes_text, oViolation.TowJobDriverNotes, true);

                    var oStatusSpinner = this.View.FindViewById<Spinner>(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_status_spinner);
                    if (oStatusSpinner != null)
                    {
                        m_oStatusListManager = new CodeTableSpinnerManager<string, long>(this.Activity,
                            oStatusSpinner,
                            new PPTowStatusCodeTable(oViolation.TowJobStatusID),
                            Resource.Layout.ranger_shared_spinner_item,
                            Resource.Id.shared_spinner_item_text);

                        Logger.Trace("[RangerEditViolationTowStatusFragment:UfPopulateForm] Populate Lists");
                        // The element given to Populate carries the current TowJobStatusID with an
                        // empty label, the same ID used to build the code table.
                        await m_oStatusListManager.Populate(new BririDex.Shared.Core.CodeTables.CodeTableElement<string, long>("", oViolation.TowJobStatusID));

                        // Attached after Populate. Selections that EventLimiter reports as too
                        // soon are ignored.
                        oStatusSpinner.ItemSelected += async delegate(object sender, AdapterView.ItemSelectedEventArgs e)
                        {
                            Logger.Trace("[RangerEditViolationTowStatusFragment:UfPopulateForm] Tow Status ItemSelected");
                            if (!EventLimiter.IsEventTooSoon(oStatusSpinner))
                            {
                                this.StatusChanged();
                            }
                        };

                        // Applies the panel and focus for the status the form opens with, without
                        // waiting for a selection event.
                        this.StatusChanged();
                    }
                }

                // Runs whether or not a violation was found, passing null to Populate.
                await m_oLotListManager.Populate(null);
            }

            Logger.Trace("[RangerEditViolationTowStatusFragment:UfPopulateForm] Complete");
        }
        #endregion

        #region [Event Handlers]
        /// <summary>
        /// Maps the selected status code to a content group and a focus target. Code 1005 shows the
        /// dropped-fee panel and focuses its text, 1018 shows the lot picker, and 1006 shows the
        /// ticket-number panel and focuses its text. Any other code shows the common panel alone.
        /// For example, picking 1006 sets ContentCommonPlusQuickClear and moves focus to the
        /// ticket-number field. Only 1005 and 1006 move focus away from driver notes.
        /// </summary>
        protected void StatusChanged()
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:StatusChanged]");
            int iFocusID = Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_drivernotes_text;
            if (m_oStatusListManager != null)
            {
                if (m_oStatusListManager.GetSelected().Code == 1005)
                {
                    this.CurrentContentViewType = TowStatusCoordinatedViewType.ContentCommonPlusHooked;
                    iFocusID = Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_droppedfee_text;
                }
                else if (m_oStatusListManager.GetSelected().Code == 1018)
                {
                    this.CurrentContentViewType = TowStatusCoordinatedViewType.ContentCommonPlusDropped;
                }
                else if (m_oStatusListManager.GetSelected().Code == 1006)
                {
                    this.CurrentContentViewType = TowStatusCoordinatedViewType.ContentCommonPlusQuickClear;
                    iFocusID = Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_ticketnumber_text;
                }
                else
                {
                    this.CurrentContentViewType = TowStatusCoordinatedViewType.ContentCommon;
                }

                m_oViewCoordinator.ShowGroup(this.CurrentContentViewType);
                this.SetFocus(iFocusID);
            }

            Logger.Trace("[RangerEditViolationTowStatusFragment:StatusChanged] CurrentViewType=" + this.CurrentContentViewType);
        }
        #endregion

        #region [Implementation: IKeyboardGoHandler]
        /// <summary>
        /// Calls the base handler first, then starts the save.
        /// </summary>
        protected override void KeyboardGo(Android.Views.View oView)
        {
            base.KeyboardGo(oView);
            Logger.Trace("[RangerEditViolationTowStatusFragment:KeyboardGo]");
            this.PerformSave();
        }
        #endregion

        #region [Methods: Save]
        /// <summary>
        /// The indicator is shown before values are read. SavePrepare reads the views here on the
        /// UI thread, and only SaveExecute goes to the thread pool, so the model calls do not block
        /// the UI.
        /// </summary>
        protected void PerformSave()
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:PerformSave]");
            m_oViewCoordinator.ShowGroup(TowStatusCoordinatedViewType.Activity);

            var oRequest = this.SavePrepare();
            if (oRequest != null)
            {
                ThreadPool.QueueUserWorkItem(async delegate
                {
                    await this.SaveExecute(oRequest);
                });
            }
        }

        /// <summary>
        /// Builds the request from the selected status code; each status-specific field is set only
        /// for its own code and is null for the others.
        /// </summary>
        protected SaveRequest SavePrepare()
        {
            SaveRequest oResult = new SaveRequest();
            oResult.TowStatusID = m_oStatusListManager.GetSelected().Code;
            if (oResult.TowStatusID == 1005)
            {
                oResult.DroppedFee = this.GetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_droppedfee_text, null);
                // A blank or missing fee becomes null: an empty field gives null, while "25" stays
                // "25".
                if (string.IsNullOrEmpty(oResult.DroppedFee))
                {
                    oResult.DroppedFee = null;
                }
            }
            else
            {
                oResult.DroppedFee = null;
            }

            if (oResult.TowStatusID == 1018)
            {
                // The lot ID is sent only for status 1018; with no lot selected it is null.
                var oLotElement = m_oLotListManager.GetSelected();
                if (oLotElement != null)
                {
                    oResult.LotID = oLotElement.ID;
                }
                else
                {
                    oResult.LotID = null;
                }
            }
            else
            {
                oResult.LotID = null;
            }

            if (oResult.TowStatusID == 1006)
            {
                // Unlike the fee, a blank ticket number stays an empty string rather than null.
                oResult.TicketNumber = this.GetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_ticketnumber_text, "");
            }
            else
            {
                oResult.TicketNumber = null;
            }

            // Driver notes are sent for every status, defaulting to an empty string.
            oResult.DriverNotes = this.GetTextViewValue(Resource.Id.ranger_pp_violationdetail_towstatus_edit_fragment_drivernotes_text, "");

            return oResult;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It fetches the violation again instead of reusing the one
        /// loaded in UfPopulateForm. A false result from UpdateTowJobStatus is reported as error
        /// code -1 with a fixed message.
        /// </summary>
        protected async Task SaveExecute(SaveRequest oSaveRequest)
        {
            var oModel = new ViolationModel();
            var oViolation = await oModel.GetViolation();
            if (await oModel.UpdateTowJobStatus(oViolation, oSaveRequest.TowStatusID, oSaveRequest.DroppedFee, oSaveRequest.LotID, oSaveRequest.TicketNumber, oSaveRequest.DriverNotes))
            {
                this.SaveSuccess();
            }
            else
            {
                this.SaveFailure(-1, "Failed to update Tow Status");
            }
         }

        protected void SaveSuccess()
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:SaveSuccess]");
            // Finishing the host activity closes the edit screen.
            this.Activity.Finish();
        }

        protected void SaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerEditViolationTowStatusFragment:SaveFailure]");
            // Marshalled to the UI thread because SaveExecute calls this from a thread-pool
            // thread. After the alert, the last content group returns in place of the indicator.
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
                m_oViewCoordinator.ShowGroup(this.CurrentContentViewType);
            }));
        }
        #endregion
    }
}
