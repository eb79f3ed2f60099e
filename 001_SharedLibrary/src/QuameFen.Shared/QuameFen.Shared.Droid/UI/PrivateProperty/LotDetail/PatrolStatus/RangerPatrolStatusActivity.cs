/*
 * Shows a patrol's status and lets the user change it, as a pair of activity/fragment screens: a
 * read-only view and an edit screen. The read-only fragment loads the patrol through PatrolModel,
 * shows the status text and time, and its edit button starts RangerEditPatrolStatusActivity. The
 * edit fragment fills a spinner from the lot patrol status code table. Save goes through
 * KeyboardGo to PerformSave, which shows the activity indicator and updates the patrol on a
 * thread-pool thread. Success finishes the edit activity; failure shows a dialog on the UI thread
 * and brings the form back.
 */
using System;
using System.Threading.Tasks;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Views;
using Android.Widget;

using QuameFen.Shared.Core.CodeTables;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;

using QuameFen.Shared.Droid.UI.Common;

using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.ViewCoordination;
using BririDex.Shared.Droid.UI.ViewCoordination;

namespace QuameFen.Shared.Droid.UI.PrivateProperty.LotDetail.PatrolStatus
{
    /// <summary>
    /// Host activity for the read-only screen: it only sets its layout, and its other lifecycle
    /// hooks just trace.
    /// </summary>
    public class RangerPatrolStatusActivity
        : BaseFragmentActivity
    {
        public RangerPatrolStatusActivity()
            : base()
        {
            Logger.Trace("[RangerPatrolStatusActivity:RangerPatrolStatusActivity]");
        }

        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerPatrolStatusActivity:UfInitializeScreen]");
            this.SetContentView(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_patrolstatus_activity);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerPatrolStatusActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerPatrolStatusActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerPatrolStatusActivity:UfCleanupScreen]");
        }
    }

    /// <summary>
    /// Read-only fragment that shows the patrol's current status and when it was set.
    /// </summary>
    public class RangerPatrolStatusFragment
        : BaseFragment
    {
        public RangerPatrolStatusFragment()
            : base()
        {
            Logger.Trace("[RangerPatrolStatusFragment:RangerPatrolStatusFragment]");
        }

        /// <summary>
        /// attachToRoot is false, so the inflated view is returned without being added to
        /// oContainer.
        /// </summary>
        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerPatrolStatusFragment:UfPrepareForm]");
            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_patrolstatus_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerPatrolStatusFragment:UfInitializeForm]");

            // If the layout has no edit button, no handler is attached and the screen stays
            // read-only.
            Button oButtonEdit = this.View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_fragment_edit_button);
            if (oButtonEdit != null)
            {
                oButtonEdit.Click += (a, c) =>
                {
                    // Clicks for which IsEventTooSoon reports true are dropped, so a quick double
                    // tap does not open two edit screens.
                    if (!EventLimiter.IsEventTooSoon(oButtonEdit))
                    {
                        Logger.Trace("[RangerPatrolStatusFragment:UfInitializeForm] Edit Clicked!");
                        // No extras are passed; the edit screen loads the patrol itself through
                        // PatrolModel.
                        Intent oIntent = new Intent(this.Activity, typeof(RangerEditPatrolStatusActivity));
                        this.StartActivity(oIntent);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerPatrolStatusFragment:UfPopulateForm]");

            PatrolModel oPatrolModel = new PatrolModel();
            Core.Database.PrivateProperty.Patrols.Patrol oPatrol = await oPatrolModel.GetPatrol();
            // With no patrol, neither text view is written and both keep their layout contents.
            if (oPatrol != null)
            {
                LotPatrolStatusCodeTable oStatusCodeTable = new LotPatrolStatusCodeTable(null);
                // An unmatched status code gives a null element, which shows as an empty string
                // rather than the raw code.
                CodeTableElement<string, string> oStatusCodeElement = oStatusCodeTable.Match(oPatrol.Status);
                string sStatus = oStatusCodeElement != null ? oStatusCodeElement.Display : "";
                this.SetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_fragment_status_text, sStatus, false);

                string sStatusTime = "";
                // Formatted as "<short time> on <short date>" in the current culture; a null
                // StatusTime leaves the field blank.
                if (oPatrol.StatusTime.HasValue)
                    sStatusTime = oPatrol.StatusTime.Value.ToShortTimeString() + " on " + oPatrol.StatusTime.Value.ToShortDateString();                
                this.SetTextViewValue(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_fragment_statustime_text, sStatusTime, false);
            }
        }
    }

    /// <summary>
    /// Declaring Orientation and ScreenSize as handled changes means Android does not recreate the
    /// activity on rotation, so a save that is running and the spinner state survive it.
    /// </summary>
    [Activity(Label = "@string/ranger_pp_lotdetail_patrolstatus_edit_activity_title",
              WindowSoftInputMode = SoftInput.AdjustResize,
              ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class RangerEditPatrolStatusActivity
        : BaseFragmentActivity
    {
        public override void UfInitializeScreen(Bundle oBundle)
        {
            Logger.Trace("[RangerEditPatrolStatusActivity:UfInitializeScreen]");
            // Sets the same string resource that the Label attribute uses as the action bar title.
            this.ActionBar.Title = this.Resources.GetString(global::Shared.Droid.Resource.String.ranger_pp_lotdetail_patrolstatus_edit_activity_title);
            this.SetContentView(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_patrolstatus_edit_activity);
        }

        public override async Task UfPopulateScreen()
        {
            Logger.Trace("[RangerEditPatrolStatusActivity:UfPopulateScreen]");
        }

        public override void UfPauseScreen()
        {
            Logger.Trace("[RangerEditPatrolStatusActivity:UfPauseScreen]");
        }

        public override void UfCleanupScreen()
        {
            Logger.Trace("[RangerEditPatrolStatusActivity:UfCleanupScreen]");
        }
    }

    /// <summary>
    /// Edit fragment that switches between the form and a busy indicator while the new status is
    /// saved.
    /// </summary>
    public class RangerEditPatrolStatusFragment
        : BaseFragment
    {
        /// <summary>
        /// Shared by UfInitializeForm, PerformSave and SaveFailure to switch between the Content
        /// and Activity groups.
        /// </summary>
        protected ViewCoordinator<CoordinatedViewType> m_oViewCoordinator = new ViewCoordinator<CoordinatedViewType>();
        /// <summary>
        /// UfPopulateForm builds the spinner only while this is false; UfInitializeForm resets it.
        /// </summary>
        protected bool IsPopulated
        {
            get;
            set;
        }

        /// <summary>
        /// Stays null until UfPopulateForm finds a patrol; PerformSave treats null as a failed
        /// save.
        /// </summary>
        protected BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string> m_oStatusListManager;

        public RangerEditPatrolStatusFragment()
            : base()
        {
        }

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:UfPrepareForm]");
            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_pp_lotdetail_patrolstatus_edit_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:UfInitializeForm]");
            this.IsPopulated = false;

            // Sets the indicator's labels inside this fragment's view; the builder itself is not
            // kept.
            new RangerActivityIndicatorBuilder(this.View)
                .SetTopLabel("Updating")
                .SetBottomLabel("Please Wait...");

            // The cast throws InvalidCastException if the host activity is not a
            // BaseFragmentActivity.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)this.Activity
            };

            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Content, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_edit_fragment_content_view) }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<CoordinatedViewType>(CoordinatedViewType.Activity, new AndroidView() { View = this.View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main) }, false));
            // The form starts visible, and the indicator appears only during a save.
            m_oViewCoordinator.ShowGroup(CoordinatedViewType.Content);

            Button oButtonSave = this.View.FindViewById<Button>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_edit_fragment_save_button);
            if (oButtonSave != null)
            {
                // Save reaches PerformSave through KeyboardGo, so the button and the keyboard's go
                // action share one path.
                oButtonSave.Click += (a, c) =>
                {
                    // Drops clicks for which IsEventTooSoon reports true, which keeps a double tap
                    // from queuing two saves.
                    if (!EventLimiter.IsEventTooSoon(oButtonSave))
                    {
                        Logger.Trace("[RangerEditPatrolStatusFragment:UfInitializeForm:Click] Save Clicked!");
                        this.KeyboardGo(null);
                    }
                };
            }
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:UfPopulateForm]");

            if (!IsPopulated)
            {
                PatrolModel oPatrolModel = new PatrolModel();
                Core.Database.PrivateProperty.Patrols.Patrol oPatrol = await oPatrolModel.GetPatrol();
                if (oPatrol != null)
                {
                    Logger.Trace("[RangerEditPatrolStatusFragment:UfPopulateForm] Init spionner manager");
                    // The code table is built with the patrol's current status, and Populate gets
                    // an element carrying that status, so the spinner opens on the stored value.
                    this.m_oStatusListManager = new BririDex.Shared.Droid.UI.Lists.CodeTableSpinnerManager<string, string>(this.Activity,
                                                                                                                       this.View.FindViewById<Spinner>(global::Shared.Droid.Resource.Id.ranger_pp_lotdetail_patrolstatus_edit_fragment_status_spinner),
                                                                                                                       new QuameFen.Shared.Core.CodeTables.LotPatrolStatusCodeTable(oPatrol.Status),
                                                                                                                       global::Shared.Droid.Resource.Layout.ranger_shared_spinner_item,
                                                                                                                       global::Shared.Droid.Resource.Id.shared_spinner_item_text);

                    Logger.Trace("[RangerEditPatrolStatusFragment:UfPopulateForm] Populate Lists");
                    await this.m_oStatusListManager.Populate(new BririDex.Shared.Core.CodeTables.CodeTableElement<string, string>("", oPatrol.Status));
                }
            }

            Logger.Trace("[RangerEditPatrolStatusFragment:UfPopulateForm] Complete");
        }

        /// <summary>
        /// Base handling runs first, then the save starts.
        /// </summary>
        protected override void KeyboardGo(View oView)
        {
            base.KeyboardGo(oView);
            Logger.Trace("[RangerEditPatrolStatusFragment:KeyboardGo]");
            this.PerformSave();
        }

        protected void PerformSave()
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:PerformSave]");

            // Shows the indicator before any work is queued, so the form is replaced while the
            // update runs.
            this.m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Activity);

            // The async lambda becomes an async void callback, so its exceptions never reach this
            // method; the try/catch sends them to SaveFailure instead.
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(async (cb) =>
            {
                try
                {
                    PatrolModel oPatrolModel = new PatrolModel();
                    Core.Database.PrivateProperty.Patrols.Patrol oPatrol = await oPatrolModel.GetPatrol();
                    // Short-circuit order means the update is tried only when the patrol, the
                    // manager and a selection all exist. A missing piece or a false result from
                    // UpdatePatrolStatus gives the same failure message as an exception.
                    if (oPatrol != null && this.m_oStatusListManager != null && this.m_oStatusListManager.GetSelected() != null
                        && await oPatrolModel.UpdatePatrolStatus(oPatrol, this.m_oStatusListManager.GetSelected().Code))
                            this.SaveSuccess();
                    else
                        this.SaveFailure(-1, "Failed to save status");
                }
                catch (Exception ex)
                {
                    Logger.Trace("[RangerEditPatrolStatusFragment:PerformSave] " + ex.Message);
                    this.SaveFailure(-1, "Failed to save status");
                }
            }));
        }

        /// <summary>
        /// Closing the edit activity returns the user to the screen that started it.
        /// </summary>
        protected void SaveSuccess()
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:SaveSuccess]");
            this.Activity.Finish();
        }

        /// <summary>
        /// Called from the thread-pool callback, so the dialog and view switch are posted to the UI
        /// thread.
        /// </summary>
        protected void SaveFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerEditPatrolStatusFragment:SaveFailure]");
            this.Activity.RunOnUiThread(() =>
            {
                new AlertDialog.Builder(this.Activity)
                    .SetTitle("Save Failure")
                    .SetMessage(sErrorMessage)
                    .SetPositiveButton("OK", (senderAlert, args) =>
                    {
                        Logger.Trace("[EditSummaryFragment:SaveFailure] OK Pressed");
                    }).Show();

                // Brings the form back after a failure so the user can pick again and retry.
                this.m_oViewCoordinator.ShowGroup(BririDex.Shared.Core.UI.ViewCoordination.CoordinatedViewType.Content);
            });
        }
    }
}
