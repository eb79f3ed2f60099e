/*
 * Drives the login form. A view coordinator shows one group of sub-views at a time: the driver or
 * user credential panel, with or without the selection radio buttons, or a busy indicator.
 * Pressing Go reads every field, validates it into user or driver credentials, and runs the login
 * on a thread-pool thread while the indicator is visible. On first population the form tries to
 * resume a session kept on the phone and pre-fills the company field. Success opens the main
 * screen and finishes this activity; failure shows an alert and restores the group that was
 * showing before.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Droid.App;
using BririDex.Shared.Droid.UI;
using BririDex.Shared.Droid.UI.ViewCoordination;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.UI.ViewCoordination;

using TinyIoC;

using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Session.Credentials;
using QuameFen.Shared.Droid.UI.Main;
using QuameFen.Shared.Droid.UI.Common;
using System.Collections.Generic;

namespace QuameFen.Shared.Droid.UI.Login
{
    public class RangerLoginFragment : BaseFragment
    {
        /// <summary>
        /// Created in UfInitializeForm and null before that, which UfPopulateForm checks for;
        /// LoginExecute and LoginSuccess use it without a check.
        /// </summary>
        protected SessionModel m_oSessionModel;

        /// <summary>
        /// Unknown unless a subclass changes it; copied into every credentials object that
        /// LoginPrepare builds.
        /// </summary>
        protected SessionClientType ClientType { get; set; }

        /// <summary>
        /// The group shown when the form is initialised, also used to pre-check the matching radio
        /// button.
        /// </summary>
        protected LoginViewType LoginType { get; set; }
        /// <summary>
        /// The group that was visible before the busy indicator, saved by PerformLogin and restored
        /// by LoginFailure.
        /// </summary>
        private LoginViewType SavedLoginType { get; set; }

        /// <summary>
        /// Its CurrentID is read by GetActionBarMenu to drop the About menu and by PerformLogin to
        /// save the visible group.
        /// </summary>
        protected ViewCoordinator<LoginViewType> m_oViewCoordinator = new ViewCoordinator<LoginViewType>();

        /// <summary>
        /// The Only values leave out the user/driver selection view; Activity holds only the busy
        /// indicator.
        /// </summary>
        protected enum LoginViewType
        {
            ContentDriver = 0,
            ContentDriverOnly = 1,
            ContentUser = 2,
            ContentUserOnly = 3,
            Activity = 4,
        };

        #region Constructors
        public RangerLoginFragment()
        {
            Logger.Trace("[RangerLoginFragment:RangerLoginFragment]");

            ClientType = SessionClientType.Unknown;
            // Defaults to the user panel without the selection radio buttons.
            LoginType = LoginViewType.ContentUserOnly;
        }

        #endregion
        // --------------------------------------------------


        #region Screen Change Handlers

        public override View UfPrepareForm(LayoutInflater oInflater, ViewGroup oContainer, Bundle oBundle)
        {
            Logger.Trace("[RangerLoginFragment:UfPrepareForm]");

            return oInflater.Inflate(global::Shared.Droid.Resource.Layout.ranger_login_fragment, oContainer, false);
        }

        public override void UfInitializeForm(View view, Bundle savedInstanceState)
        {

            Logger.Trace("[RangerLoginFragment:UfInitializeForm]");

            // Session Authentication 
            m_oSessionModel = new SessionModel();

            // Register UI stuff with core model.
            m_oSessionModel.UIOpenScreenHandler();

            // Labels the busy indicator that the Activity group shows while a login runs.
            RangerActivityIndicatorBuilder oBuilder = new RangerActivityIndicatorBuilder(View);
            // Set text We're looging in! etc.
            oBuilder.SetTopLabel("Logging In")
                    .SetBottomLabel("Please Wait...");


            // The cast to BaseFragmentActivity throws if the fragment is hosted by any other kind
            // of activity.
            m_oViewCoordinator.PlatformNavigation = new AndroidNavigation()
            {
                Activity = (BaseFragmentActivity)Activity
            };

            // App Views...
            AndroidView contentView = new AndroidView()
            {
                View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_login_fragment_content_view)
            };

            AndroidView contentUserDriverSelectionView = new AndroidView()
            {
                View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_login_fragment_content_view_userdriverselection_view)
            };
            AndroidView contentUserView = new AndroidView()
            {
                View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_login_fragment_content_view_user_view)
            };
            AndroidView contentDriverView = new AndroidView()
            {
                View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_login_fragment_content_view_driver_view)
            };

            // Activity Indicator...
            AndroidView contentActivity = new AndroidView()
            {
                View = View.FindViewById(global::Shared.Droid.Resource.Id.ranger_shared_activityindicator_main)
            };

            // contentView belongs to all four credential groups but not to Activity, so the busy
            // indicator replaces the whole form while switching panels keeps it visible.
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<LoginViewType>(LoginViewType.ContentDriver, new List<IPlatformView>() { contentView, contentUserDriverSelectionView, contentDriverView }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<LoginViewType>(LoginViewType.ContentDriverOnly, new List<IPlatformView>() { contentView, contentDriverView }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<LoginViewType>(LoginViewType.ContentUser, new List<IPlatformView>() { contentView, contentUserDriverSelectionView, contentUserView }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<LoginViewType>(LoginViewType.ContentUserOnly, new List<IPlatformView>() { contentView, contentUserView }, true));
            m_oViewCoordinator.AddInferHidden(new CoordinatedViewGroup<LoginViewType>(LoginViewType.Activity, new List<IPlatformView>() { contentActivity }, false));

            // Shows the initial group before the radio buttons are wired and checked below.
            m_oViewCoordinator.ShowGroup(LoginType);

            EditText oEditTextPassword = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_password_edit);
            if (oEditTextPassword != null)
            {
                // The password and PIN fields share one editor action handler.
                oEditTextPassword.EditorAction += HandleEditorAction;



            }

            EditText oEditTextPIN = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_pin_edit);
            if (oEditTextPIN != null)
            {
                oEditTextPIN.EditorAction += HandleEditorAction;


            }

            // Unlike the other fields there is no null check here, so the layout must contain the
            // login button or the subscription throws.
            Button buttonGo = View.FindViewById<Button>(global::Shared.Droid.Resource.Id.login_fragment_login_button);
            buttonGo.Click += (object sender, EventArgs e) =>
            {
                // Clicks that EventLimiter judges too soon are ignored, so a quick double tap does
                // not start two logins.
                if (!EventLimiter.IsEventTooSoon(buttonGo))
                {
                    Logger.Trace("[RangerLoginFragment:UfInitializeForm:Click] Clicked!");

                    // Passes null because KeyboardGo looks up every field itself rather than using
                    // the view argument.
                    KeyboardGo(null);

                }
            };


            // -------------------------------------------
            RadioButton rbtnDriver = View.FindViewById<RadioButton>(global::Shared.Droid.Resource.Id.login_fragment_radio_driver);
            if (rbtnDriver != null)
            {
                rbtnDriver.Click += async (object sender, EventArgs e) =>
                {

                    if (!EventLimiter.IsEventTooSoon(rbtnDriver))
                    {
                        Logger.Trace("[RangerLoginFragment:UfInitializeForm:Click] Radio DRIVER Clicked!");

                        // Shows the selection view next to the driver panel. KeyboardGo later
                        // reads rbtnUser.Checked to decide which credentials to build.
                        m_oViewCoordinator.ShowGroup(LoginViewType.ContentDriver);

                    }

                };
            }

            RadioButton rbtnUser = View.FindViewById<RadioButton>(global::Shared.Droid.Resource.Id.login_fragment_radio_user);
            if (rbtnUser != null)
            {
                rbtnUser.Click += async (object sender, EventArgs e) =>
                {
                    if (!EventLimiter.IsEventTooSoon(rbtnUser))
                    {
                        Logger.Trace("[RangerLoginFragment:UfInitializeForm:Click] Radio USER Clicked!");

                        m_oViewCoordinator.ShowGroup(LoginViewType.ContentUser);

                    }

                };


            }



            // Pre-checks the radio button that matches LoginType; with Activity neither is
            // checked.
            if (LoginType == LoginViewType.ContentDriver || LoginType == LoginViewType.ContentDriverOnly)
            {

                if (rbtnDriver != null)
                {
                    rbtnDriver.Checked = true;
                }
            }

            if (LoginType == LoginViewType.ContentUser || LoginType == LoginViewType.ContentUserOnly)
            {

                if (rbtnUser != null)
                {
                    rbtnUser.Checked = true;
                }
            }
        }

        /// <summary>
        /// Set once the first population has run, so returning to the fragment neither retries the
        /// session resume nor overwrites the company field.
        /// </summary>
        protected bool PopulatedFirstTime
        {
            get; set;
        }

        public override async Task UfPopulateForm()
        {
            Logger.Trace("[RangerLoginFragment:UfPopulateForm]");


            if (!PopulatedFirstTime)
            {
                Logger.Trace("[RangerLoginFragment:UfPopulateForm] First Time");

                if (m_oSessionModel != null)
                {
                    // A session still kept on the phone is resumed
                    if (await m_oSessionModel.CheckLogin())
                    {
                        Logger.Trace("[RangerLoginFragment:UfPopulateForm] Session resumed");

                        // Marked before LoginSuccess, which finishes the activity.
                        PopulatedFirstTime = true;
                        LoginSuccess();
                        return;
                    }

                    // A company ID of zero or less leaves the field untouched; for example, 1042
                    // is written into the company field as the text "1042".
                    int iCompanyID = await m_oSessionModel.GetCompanyID();
                    Logger.Trace("[RangerLoginFragment:UfPopulateForm] iCompanyID=" + iCompanyID);

                    if (iCompanyID > 0)
                    {
                        SetTextViewValue(global::Shared.Droid.Resource.Id.login_fragment_company_edit, iCompanyID.ToString(), false);
                    }

                }

                // Reached both when the model is null and after the pre-fill, so the first-time
                // work is attempted only once either way.
                PopulatedFirstTime = true;
            }




        }

        #endregion
        // --------------------------------------------------

        #region Menu Handlers / Support


        protected override bool HasActionBarMenu()
        {
            return true;
        }

        protected override int GetActionBarMenu()
        {
            int iMenuID = 0;

            // While the busy indicator is showing, 0 is returned instead of the About menu
            // resource.
            if (m_oViewCoordinator.CurrentID != LoginViewType.Activity)
            {
                iMenuID = global::Shared.Droid.Resource.Menu.ranger_menu_about;
            }

            return iMenuID;
        }

        protected override bool HandleActionBarMenu(IMenuItem oItem)
        {
            bool bHandled = false;

            Logger.Trace("[RangerLoginFragment:HandleActionBarMenu]");


            // The settings item is routed to HandleActionBarMenuSettings, which returns false here
            // unless a subclass overrides it.
            if (oItem.ItemId == global::Shared.Droid.Resource.Id.menu_item_about)
            {
                bHandled = HandleActionBarMenuAbout();
            }
            else if (oItem.ItemId == global::Shared.Droid.Resource.Id.menu_item_settings)
            {
                bHandled = HandleActionBarMenuSettings();
            }


            return bHandled;
        }

        protected virtual bool HandleActionBarMenuAbout()
        {
            Logger.Trace("[RangerLoginFragment:HandleActionBarMenuAbout]");

            RangerAboutDialog oDialog = new RangerAboutDialog();
            oDialog.Show(Activity);

            return true;
        }

        protected virtual bool HandleActionBarMenuSettings()
        {
            Logger.Trace("[RangerLoginFragment:HandleActionBarMenuSettings]");

            return false;
        }

        #endregion
        // --------------------------------------------------------------------


        #region Keyboard Handlers

        protected override void KeyboardGo(View oView)
        {
            // The base handler runs first, then the fields are read.
            base.KeyboardGo(oView);

            Logger.Trace("[RangerLoginFragment:KeyboardGo]");


            RadioButton rbtnUser = View.FindViewById<RadioButton>(global::Shared.Droid.Resource.Id.login_fragment_radio_user);
            EditText oEditTextUsername = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_username_edit);
            EditText oEditTextPassword = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_password_edit);

            EditText oEditTextCompany = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_company_edit);
            EditText oEditTextTruck = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_truck_edit);
            EditText oEditTextDriver = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_driver_edit);
            EditText oEditTextPIN = View.FindViewById<EditText>(global::Shared.Droid.Resource.Id.login_fragment_pin_edit);

            // Every field must be found; if any is missing, nothing is submitted and only a trace
            // is written. A checked user radio selects user credentials, and anything else,
            // including the driver radio, selects driver credentials.
            if (rbtnUser != null &&
                oEditTextUsername != null &&
                oEditTextPassword != null &&
                oEditTextCompany != null &&
                oEditTextTruck != null &&
                oEditTextDriver != null &&
                oEditTextPIN != null)
            {
                PerformLogin(rbtnUser.Checked, oEditTextUsername.Text, oEditTextPassword.Text,
                             oEditTextCompany.Text, oEditTextTruck.Text, oEditTextDriver.Text, oEditTextPIN.Text);



            }
            else
            {
                Logger.Trace("[RangerLoginFragment:KeyboardGo] FIELD NOT FOUND");
            }


        }

        #endregion
        // --------------------------------------------------------------------

        #region Data Handlers

        protected void PerformLogin(bool bUserSession, string sUsername, string sPassword,
                                        string sCompany, string sTruck, string sDriver, string sPIN)
        {
            
            // Validation runs on the calling thread, which for the button is the UI thread, so
            // LoginPrepare can show its error alert directly.
            SessionCredentials oRequest = LoginPrepare(bUserSession, sUsername, sPassword,
                                                    sCompany, sTruck, sDriver, sPIN);

            // Null means validation failed and an alert is already up; the form stays as it was.
            if (oRequest != null)
            {
                // Saved before switching, so a failure can restore, for example, ContentDriver
                // after the indicator has been shown.
                SavedLoginType = m_oViewCoordinator.CurrentID;
                m_oViewCoordinator.ShowGroup(LoginViewType.Activity);

                // The network login runs on a pool thread while the indicator stays visible.
                ThreadPool.QueueUserWorkItem(o =>
                {
                    LoginExecute(oRequest);
                });
                
            }
        }

        /// <summary>
        /// Builds either user credentials (username and password) or driver credentials (company,
        /// truck, driver and PIN), each stamped with ClientType, and calls Validate on them. An
        /// ArgumentException from Validate is shown in an alert with its message and null is
        /// returned; other exceptions propagate to the caller.
        /// </summary>
        protected SessionCredentials LoginPrepare(bool bUserSession, string sUsername, string sPassword,
                                        string sCompany, string sTruck, string sDriver, string sPIN)
        {

           
            SessionCredentials oRequest = null;

            Logger.Trace("[RangerLoginFragment:LoginPrepare]");

            try
            {
                if (bUserSession)
                {

                    UserSessionCredentials oUserRequest = new UserSessionCredentials()
                    {
                        Username = sUsername,
                        Password = sPassword,
                        SessionClientType = ClientType
                    };
                    oUserRequest.Validate();

                    oRequest = oUserRequest;

                }
                else
                {

                    DriverSessionCredentials oDriverRequest = new DriverSessionCredentials()
                    {
                        Company = sCompany,
                        Truck = sTruck,
                        Driver = sDriver,
                        PIN = sPIN,
                        SessionClientType = ClientType
                    };
                    oDriverRequest.Validate();

                    // Okay to pass..
                    oRequest = oDriverRequest;
                }

            }
            catch (ArgumentException e)
            {
                
                new AlertDialog.Builder(Activity)
                    .SetTitle("Login Error")
                    .SetMessage(e.Message)
                    .SetPositiveButton("OK", (senderAlert, args) =>
                    {

                        Logger.Trace("[RangerLoginFragment:PerformLogin] OK Pressed");

                    })
                    .Show();
            }
            

            Logger.Trace("[RangerLoginFragment:LoginPrepare] Done");

            return oRequest;
        
        }

        /// <summary>
        /// Awaits the combined login and configuration call on the session model. A successful
        /// result goes to LoginSuccess; otherwise its error code and message go to LoginFailure.
        /// </summary>
        protected async Task LoginExecute(SessionCredentials oSessionCredentials)
        {
            Logger.Trace("[RangerLoginFragment:PerformLogin] ===============================================================");
            Logger.Trace("[RangerLoginFragment:PerformLogin] Execute Login and Configuration...");

            ExecuteResult oResult = await m_oSessionModel.ExecuteLoginAndConfiguration(oSessionCredentials);

            Logger.Trace("[RangerLoginFragment:PerformLogin] ...Login and Configuration Complete!!");
            Logger.Trace("[RangerLoginFragment:PerformLogin] ===============================================================");

            Logger.Trace("[RangerLoginFragment:PerformLogin] oResult= " + oResult);

            if (oResult.Success)
            {
                LoginSuccess();
            }
            else
            {
                LoginFailure(oResult.ErrorCode, oResult.ErrorMessage);
            }
        }


        /// <summary>
        /// Reached from UfPopulateForm on a resumed session and from LoginExecute after a
        /// pool-thread login. It opens the next screen through the overridable HandleLoginSuccess,
        /// releases the UI registration made by UIOpenScreenHandler in UfInitializeForm, and
        /// finishes the host activity.
        /// </summary>
        protected void LoginSuccess()
        {

            Logger.Trace("[RangerLoginFragment:LoginSuccess]");

            HandleLoginSuccess();

            // Cleanup UI
            m_oSessionModel.UICloseScreenHandler();
            Activity.Finish();
        }

        protected void LoginFailure(int iErrorCode, string sErrorMessage)
        {
            Logger.Trace("[RangerLoginFragment:LoginFailure]");

            // When RangerWebServiceErrorHandler reports the code as handled, this method shows no
            // alert and does not restore the saved group.
            if (!RangerWebServiceErrorHandler.Handled(Activity, iErrorCode))
            {
                // Show according to response code..
                Activity.RunOnUiThread(() => {

                    new AlertDialog.Builder(Activity)
                        .SetTitle("Login Failure")
                        .SetMessage(sErrorMessage)
                        .SetPositiveButton("OK", (senderAlert, args) =>
                        {

                            Logger.Trace("[RangerLoginFragment:PerformLogin] OK Pressed");

                        })
                        .Show();

                    // Brings back the credential group that was showing before the busy indicator.
                    m_oViewCoordinator.ShowGroup(SavedLoginType);
                });

            }

        }

        #endregion
        // --------------------------------------------------------------------

        #region Implementation


        protected virtual void HandleLoginSuccess()
        {
            Logger.Trace("[RangerLoginFragment:HandleLoginSuccess]");

            // The default opens RangerMainActivity; subclasses override this method to open a
            // different screen.
            Intent oMainIntent = new Intent(Activity, typeof(RangerMainActivity));
            StartActivity(oMainIntent);

        }

        #endregion
        // --------------------------------------------------------------------
    }
}
