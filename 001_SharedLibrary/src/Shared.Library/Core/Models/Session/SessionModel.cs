/*
 * Manages the app's server session: logging in, loading the session's configuration and reference
 * data, and logging out, with results carried back as ExecuteResult objects.
 * ExecuteLoginAndConfiguration chains five calls: login, configuration, vehicle makes and models,
 * lots and properties, and lot counts. It stops at the first failure and copies that step's error
 * code and message. Session state lives in the ConfigurationDataModel store under keys such as
 * SessionID, where any value above zero counts as logged in and ClearSession writes zero. A static
 * flag shared by every instance lets the login handler's event recording and Login message run
 * once, until a successful logout resets it.
 */
using System;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.VehicleMakesModels;

using QuameFen.Shared.Core.Encryption;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.Session.Credentials;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Login;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout;
using QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotsAndPropertiesBySession;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListLotCountsBySession;

namespace QuameFen.Shared.Core.Models.Session
{
	public class SessionModel : Common.RangerModel
	{
		/// <summary>
		/// Zero is the value ClearSession writes to SessionID, and CheckLogin treats any stored ID
		/// that is not above it as logged out.
		/// </summary>
		public const int SESSION_NONE = 0;

		#region

		/// <summary>
		/// Static, so one flag covers every SessionModel instance for the life of the process.
		/// HandleLoginSuccess sets it after its first run, and only HandleLogoutSuccess clears it,
		/// and only after the session was cleared.
		/// </summary>
		protected static bool HandledLoginSuccess { get; set; }
		#endregion

		#region Constructor

		public SessionModel()
		{
		}

		#endregion

		#region UI Handlers

		public void UIOpenScreenHandler()
		{
			// Always runs when a screen opens.  Used by overloads such as hotlist and bolo
			Logger.Trace($"[SessionModel:UIOpenScreenHandler]");
		}

		public void UICloseScreenHandler()
		{
			// Always runs when a screen closes.  Used by overloads such as hotlist and bolo
			Logger.Trace($"[SessionModel:UICloseScreenHandler]");
		}

		#endregion

		#region Login and Configurations (Public)

		/// <summary>
		/// Virtual so derived models can add their own login work. The event and Login message go
		/// out only while the shared flag is false; a later call in the same process, such as a
		/// second CheckLogin, just returns false. The flag ends up true on both branches.
		/// </summary>
		protected virtual async Task<bool> HandleLoginSuccess()
		{
			bool bSuccess = false;
			Logger.Trace($"[SessionModel:HandleLoginSuccess]");
            if (!HandledLoginSuccess)
			{
				Logger.Trace($"[SessionModel:HandleLoginSuccess] First time (for this Android process)");
				// Read only for the event text. After a chained login it was just stored by
				// SaveGeneralConfiguration; when reached through CheckLogin it is the ID already
				// found above zero.
				long lSessionID = await GetConfigurationValue<long>("SessionID");

				// Record a login event
				Logger.Trace($"[SessionModel:HandleLoginSuccess] Record AppEvent");
				AppEventModel oEventModel = new AppEventModel();
				await oEventModel.Add("Login (or Resume)", "Opened SessionID=" + lSessionID.ToString(), AppEventCategoryType.Session, AppEventPriorityType.Informative);

				// Report the login locally
				Logger.Trace($"[SessionModel:HandleLoginSuccess] Publish Login");
				SessionEventMessage oEventMessage = new SessionEventMessage();
				oEventMessage.SessionEvent = SessionEvent.Login;
				oEventMessage.PublishAsync();

                bSuccess = true;
			}
			else
				Logger.Trace($"[SessionModel:HandleLoginSuccess] Already run.  Nothing to do.");
			// Set outside the if so the flag stays true after any call; the return value, not the
			// flag, tells the caller whether this call did the work.
			HandledLoginSuccess = true;
			return bSuccess;
		}

		/// <summary>
		/// Runs after any failed step of ExecuteLoginAndConfiguration. Clearing matters because the
		/// configuration step may already have stored a SessionID before the vehicle, property or
		/// count step failed; without it, CheckLogin would later report that half-loaded session as
		/// logged in.
		/// </summary>
		protected virtual async Task<bool> HandleLoginFailure()
		{
			bool bSuccess = false;
			Logger.Trace($"[SessionModel:HandleLoginFailure]");

			// Always clear the session
			bSuccess = await ClearSession();

			Logger.Trace($"[SessionModel:ResetConfiguration] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		public async Task<bool> CheckLogin()
		{
			bool bLoggedIn = false;
			ConfigurationDataModel oConfigDB;
			
			Logger.Trace($"[SessionModel:CheckLogin]");
			// The store comes from the TinyIoC container; if that yields null, the method reports
			// not logged in rather than failing.
			oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
			if (oConfigDB != null)
			{
				long lSessionID = await oConfigDB.Get<long>("SessionID");
				// Example: a stored SessionID of 4711 gives true and runs the login handler, while
				// the 0 written by ClearSession gives false and leaves the handler and its flag
				// untouched.
				if (lSessionID > 0)
				{
					bLoggedIn = true;

                    await HandleLoginSuccess();
				}
			}
			Logger.Trace($"[SessionModel:CheckLogin] bLoggedIn=" + bLoggedIn.ToString());
			return bLoggedIn;
		}

		/// <summary>
		/// Each step runs only if the one before it succeeded, so the returned error is that of the
		/// first failing step. The order matters: the configuration step needs the session ID from
		/// login, and the later data loads start only after session data has been saved locally.
		/// Afterwards exactly one of the success or failure handlers runs, so a failed attempt
		/// tries to clear the SessionID.
		/// </summary>
		public async Task<ExecuteResult> ExecuteLoginAndConfiguration(SessionCredentials oLoginRequest)
		{
            ExecuteResult oResult = new ExecuteResult();

			Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration]");

			ExecuteResult<LoginResponsePayload> oLoginResult = await ExecuteLogin(oLoginRequest);
            if (oLoginResult.Success)
			{
				// Stays -1 if the login payload's SessionID cannot be converted to a number, and
				// that value is then sent to the configuration service unchanged.
				long lSessionID = -1;
				try
				{
					lSessionID = Convert.ToInt64(oLoginResult.Result.SessionID);
				}
				catch (Exception) {}

				Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] lSessionID=" + lSessionID.ToString());
				// Passes the number parsed from login; the configuration response then supplies
				// the SessionID that is actually stored.
				ExecuteResult<GetConfigurationResponsePayload> oConfigurationResult = await ExecuteConfiguration(lSessionID);
                if (oConfigurationResult.Success)
				{
					ExecuteResult oVehiclesResult = await ExecuteVehicleMakesAndModels(lSessionID);
					Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] Vehicle oResult.Success=" + oVehiclesResult.Success.ToString());
	                if (oVehiclesResult.Success)
					{
						// One PropertyModel serves both the lots-and-properties call and the
						// lot-count call, which run only after the vehicle data loaded.
						PropertyModel oPropertyModel = new PropertyModel();
						ExecuteResult<ListLotsAndPropertiesBySessionResponsePayload> oPropertiesResult = await oPropertyModel.ListLotsAndPropertiesBySession();
						Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] Properties oPropertiesResult.Success=" + oPropertiesResult.Success.ToString());
                        if (oPropertiesResult.Success)
						{
							ExecuteResult<ListLotCountsBySessionResponsePayload> oCountsResult = await oPropertyModel.ListLotCountsBySession();
							Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] Counts oCountsResult.Success=" + oCountsResult.Success.ToString());
							if (oCountsResult.Success)
							{
								oResult.Success = true;
							}
							else
							{
								oResult.ErrorCode = oCountsResult.ErrorCode;
								oResult.ErrorMessage = oCountsResult.ErrorMessage;
							}
						}
						else
						{
							oResult.ErrorCode = oPropertiesResult.ErrorCode;
							oResult.ErrorMessage = oPropertiesResult.ErrorMessage;
						}
					}
					else
					{
						oResult.ErrorCode = oVehiclesResult.ErrorCode;
						oResult.ErrorMessage = oVehiclesResult.ErrorMessage;
					}
				}
				else
				{
					oResult.ErrorCode = oConfigurationResult.ErrorCode;
					oResult.ErrorMessage = oConfigurationResult.ErrorMessage;
				}
			}
			else
			{
				oResult.ErrorCode = oLoginResult.ErrorCode;
				oResult.ErrorMessage = oLoginResult.ErrorMessage;
			}

			// Handlers	
			Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] Handlers");
	        // Runs whichever way the chain ended, so the static login flag and the stored
	        // SessionID are settled before the caller sees the result.
	        if (oResult.Success)
				await HandleLoginSuccess();
			else
				await HandleLoginFailure();

			Logger.Trace($"[SessionModel:ExecuteLoginAndConfiguration] oResult=" + oResult?.ToString());
			return oResult;
		}

		/// <summary>
		/// Builds one request payload for either kind of credentials, then calls the login service
		/// through ServiceInvoker. The callback runs on service success and marks the result
		/// successful only if SaveSessionConfiguration also succeeds; otherwise it sets an error
		/// message. Any exception is logged and swallowed, so the caller gets whatever result
		/// existed at that point.
		/// </summary>
		protected async Task<ExecuteResult<LoginResponsePayload>> ExecuteLogin(SessionCredentials oLoginRequest)
		{
			ExecuteResult<LoginResponsePayload> oResult = new ExecuteResult<LoginResponsePayload>();

			try
			{
				Logger.Trace($"[SessionModel:ExecuteLogin]");
				LoginRequestPayload oRequestPayload = new LoginRequestPayload();

                if (oLoginRequest is UserSessionCredentials)
                {
                    // Setup for user login
                    UserSessionCredentials oUserSessionCredentials = (UserSessionCredentials)oLoginRequest;
                    RangerEncryption oEncryption = new RangerEncryption();
                    // The password is encrypted with RangerEncryption before it goes into the
                    // payload; the username is sent as entered.
                    string sEncryptedPassword = oEncryption.EncryptToString(oUserSessionCredentials.Password);

                    oRequestPayload.Username = oUserSessionCredentials.Username;
                    oRequestPayload.Password = sEncryptedPassword;
                }
                else if (oLoginRequest is DriverSessionCredentials)
                {
                    // Setup for driver login
                    DriverSessionCredentials oDriverSessionCredentials = (DriverSessionCredentials)oLoginRequest;
                    // Driver logins send company, truck, driver number and PIN in place of a
                    // username and password. Credentials of any other type fill neither set,
                    // leaving only the UUID and client type below.
                    oRequestPayload.TcID = oDriverSessionCredentials.Company;
                    oRequestPayload.TruckNo = oDriverSessionCredentials.Truck;
                    oRequestPayload.DriverNo = oDriverSessionCredentials.Driver;
                    oRequestPayload.Pin = oDriverSessionCredentials.PIN;
                }

                // The same device identifier goes out on every login, since GetUUID creates it
                // once and then reuses the stored value.
                oRequestPayload.UUID = await GetUUID();
                // Any client type other than PrivateProperty is sent as LM.
                oRequestPayload.Type = oLoginRequest.SessionClientType == SessionClientType.PrivateProperty ? "PP" : "LM";

				// Login
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<LoginRequest, LoginRequestPayload, LoginResponse, LoginResponsePayload, LoginService, LoginResponsePayload>(oRequestPayload, oResult,
						   				   async (oResponsePayload, oExecuteResult) => 
												{
													// Success.  Now save session info
													Logger.Trace($"[SessionModel:ExecuteLogin] Success.  Now save session configuration");
													if (await SaveSessionConfiguration(oLoginRequest, oResponsePayload))
													{
														oExecuteResult.Success = true;
													}
                                                    else
													{
														oExecuteResult.ErrorMessage = "Session configuration not saved.";
													}
												});
				Logger.Trace($"[SessionModel:ExecuteLogin] Invoke complete");
			}
			catch (Exception e)
			{
				Logger.Trace($"[SessionModel:ExecuteLogin] EXEPTION E=" + e.ToString());
			}

			Logger.Trace($"[SessionModel:ExecuteLogin] oResult=" + oResult?.ToString());
			return oResult;
		}


        /// <summary>
        /// Fetches the session's general configuration using the session ID from login. On service
        /// success SaveGeneralConfiguration writes it to the local store, and a failed save becomes
        /// the error message. Exceptions are logged and the result is returned as it stood.
        /// </summary>
        protected async Task<ExecuteResult<GetConfigurationResponsePayload>> ExecuteConfiguration(long lSessionID)
		{
			ExecuteResult<GetConfigurationResponsePayload> oResult = new ExecuteResult<GetConfigurationResponsePayload>();

			try
			{
				Logger.Trace($"[SessionModel:ExecuteConfiguration] Done");
				GetConfigurationRequestPayload oRequestPayload = new GetConfigurationRequestPayload();
				oRequestPayload.SessionID = lSessionID;

				// Login
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<GetConfigurationRequest, GetConfigurationRequestPayload, GetConfigurationResponse, GetConfigurationResponsePayload, GetConfigurationService, GetConfigurationResponsePayload>(oRequestPayload, oResult,
																						async (oResponsePayload, oExecuteResult) =>
																						{
																							// Success.  Now save session info
																							Logger.Trace($"[SessionModel:ExecuteConfiguration] SUCCESS!!!!");
																							if (await SaveGeneralConfiguration(oResponsePayload))
																							{
																								oResult.Success = true;
																							}
																							else
																							{
																								oResult.ErrorMessage = "General configuration not saved.";
																							}
																						});
			}
			catch (Exception e)
			{
				Logger.Trace($"[SessionModel:ExecuteConfiguration] EXEPTION E=" + e.ToString());
			}

			Logger.Trace($"[SessionModel:ExecuteConfiguration] oResult=" + oResult?.ToString());
			return oResult;
		}

		/// <summary>
		/// Unlike the other calls, this one invokes its service directly instead of through
		/// ServiceInvoker. A missing response, payload or ErrorInfo counts as a communication
		/// failure. Otherwise the server's error details are copied first. Success needs both a
		/// successful ErrorInfo and a successful Populate of the local vehicle table; a server
		/// error does not set Success and leaves the copied details as the reason.
		/// </summary>
		protected async Task<ExecuteResult> ExecuteVehicleMakesAndModels(long lSessionID)
		{
			ExecuteResult oResult = new ExecuteResult();

			try
			{
				Logger.Trace($"[SessionModel:ExecuteVehicleMakesAndModels] Done");
				ListVehicleMakesAndModelsRequestPayload oRequestPayload = new ListVehicleMakesAndModelsRequestPayload();
				oRequestPayload.SessionID = lSessionID;

				// Invoke web service
				ListVehicleMakesAndModelsService oService = new ListVehicleMakesAndModelsService(new ListVehicleMakesAndModelsRequest() { Payload = oRequestPayload });
				ListVehicleMakesAndModelsResponse oResponse = await oService.ExecuteAsync<ListVehicleMakesAndModelsResponse>();
				if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
				{
					// The Payload
					ListVehicleMakesAndModelsResponsePayload oResponsePayload = oResponse.Payload;
					oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
					if (oResponsePayload.ErrorInfo.IsSuccess())
					{
						// Success
						Logger.Trace($"[SessionModel:ExecuteVehicleMakesAndModels] SUCCESS!!!!");
						VehicleMakeModelDataModel oVehicleDB = TinyIoCContainer.Current.Resolve<VehicleMakeModelDataModel>();
						if (oVehicleDB != null)
							oResult.Success = await oVehicleDB.Populate(oResponsePayload.MakesAndModels);
						else
							oResult.ErrorMessage = "Database failed to open";
					}
				}
				else
				{
					oResult.ErrorMessage = "Communication Failure";
				}
			}
			catch (Exception e)
			{
				Logger.Trace($"[SessionModel:ExecuteVehicleMakesAndModels] EXEPTION E=" + e.ToString());
			}

			Logger.Trace($"[SessionModel:ExecuteVehicleMakesAndModels] oResult=" + oResult?.ToString());
			return oResult;
		}

        /// <summary>
        /// Stores the identity returned by login and which kind of credentials produced it. User
        /// and unknown logins blank DriverNumber and TruckNumber so values from an earlier driver
        /// login do not linger. Returns true whenever the store resolves; the results of the
        /// individual writes are not checked.
        /// </summary>
        public async Task<bool> SaveSessionConfiguration(SessionCredentials oSessionCredentials, LoginResponsePayload oLoginResponse)
		{
			bool bSuccess = false;
			Logger.Trace($"[SessionModel:SaveSessionConfiguration]");

			ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
            if (oConfigDB != null)
			{
				await oConfigDB.Set<string>("UserName", oLoginResponse.Username);
				await oConfigDB.Set<string>("CompanyName", oLoginResponse.TcName);

                if (oSessionCredentials is UserSessionCredentials)
                {
                    UserSessionCredentials oUserSessionCredentials = (UserSessionCredentials)oSessionCredentials;
                    await oConfigDB.Set<string>("DriverNumber", "");
                    await oConfigDB.Set<string>("TruckNumber", "");
					await oConfigDB.Set<int>("SessionCredentialsType", (int)SessionCredentialsType.User);
				}
				else if (oSessionCredentials is DriverSessionCredentials)
				{
					DriverSessionCredentials oDriverSessionCredentials = (DriverSessionCredentials)oSessionCredentials;
					await oConfigDB.Set<string>("DriverNumber", oDriverSessionCredentials.Driver);
					await oConfigDB.Set<string>("TruckNumber", oDriverSessionCredentials.Truck);
					await oConfigDB.Set<int>("SessionCredentialsType", (int)SessionCredentialsType.Driver);
				}
				else
				{
					await oConfigDB.Set<string>("DriverNumber", "");
					await oConfigDB.Set<string>("TruckNumber", "");
					await oConfigDB.Set<int>("SessionCredentialsType", (int)SessionCredentialsType.Unknown);
				}
				
				bSuccess = true;
			}

			Logger.Trace($"[SessionModel:SaveSessionConfiguration] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		/// <summary>
		/// Writing SessionID here is what makes CheckLogin report logged in from now on. The
		/// creation time uses the local clock, and the lot list is wrapped in a Lots object before
		/// it is stored. As with the session save, true means only that the store resolved.
		/// </summary>
		public async Task<bool> SaveGeneralConfiguration(GetConfigurationResponsePayload oResponsePayload)
		{
			bool bSuccess = false;
			Logger.Trace($"[SessionModel:SaveGeneralConfiguration]");
			
			ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
			if (oConfigDB != null)
			{
				await oConfigDB.Set<long>("SessionID", oResponsePayload.Configuration.SessionID);
				await oConfigDB.Set<int>("CompanyID", oResponsePayload.Configuration.CompanyID);
				await oConfigDB.Set<string>("CloudStorageType", oResponsePayload.Configuration.CloudStorageConfig.Type);
				await oConfigDB.Set<string>("CloudStorageKey", oResponsePayload.Configuration.CloudStorageConfig.Key);
				await oConfigDB.Set<string>("CloudStorageSecret", oResponsePayload.Configuration.CloudStorageConfig.Secret);
				await oConfigDB.Set<DateTime>("SessionCreatedDateTime", DateTime.Now);

                Lots oLots = new Lots(oResponsePayload.Configuration.Lots);
				await oConfigDB.Set<Lots>("LotList", oLots);
				Logger.Trace($"[SessionModel:SaveGeneralConfiguration] oLots=" + oLots.ToString());

				bSuccess = true;
			}

			Logger.Trace($"[SessionModel:SaveGeneralConfiguration] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

        /// <summary>
        /// Returns the stored AppUUID, generating and saving a new GUID string only when none is
        /// stored or it is empty, so the value stays the same across logins.
        /// </summary>
        protected async Task<string> GetUUID()
		{
			string sUUID = "";
			Logger.Trace($"[SessionModel:GetUUID]");
			sUUID = await GetConfigurationValue<string>("AppUUID");
			if (sUUID == null || sUUID.Length == 0)
			{
				Logger.Trace($"[SessionModel:GetUUID] Generate");
				sUUID = Guid.NewGuid().ToString();
				await SetConfigurationValue<string>("AppUUID", sUUID);
			}
			Logger.Trace($"[SessionModel:GetUUID] sUUID=" + sUUID);
			return sUUID;
		}

		#endregion

		#region Logout (Public)

		/// <summary>
		/// Tells the server first, using the stored SessionID. Local cleanup through
		/// HandleLogoutSuccess happens only if that call succeeds, so a failed service call leaves
		/// the user logged in locally and returns the service's error.
		/// </summary>
		public async Task<ExecuteResult> ExecuteLogout()
		{
			ExecuteResult oResult = new ExecuteResult();

			Logger.Trace($"[SessionModel:ExecuteLogout]");

			// Send logout to service
			long lSessionID = await GetConfigurationValue<long>("SessionID");
			ExecuteResult<LogoutResponsePayload> oLogoutResult = await ExecuteLogoutService(lSessionID);
			if (oLogoutResult.Success)
			{
				// Handle success
				oResult.Success = await HandleLogoutSuccess();
				if (!oResult.Success)
				{
					oResult.ErrorMessage = "Unable to reset configuration";
				}
			}
			else
			{
				oResult.ErrorCode = oLogoutResult.ErrorCode;
				oResult.ErrorMessage = oLogoutResult.ErrorMessage;
			}

			Logger.Trace($"[SessionModel:ExecuteLogout] oResult=" + oResult?.ToString());
			return oResult;
		}

        /// <summary>
        /// Sends the logout for the given session ID; the callback marks success whenever the
        /// service reports success and does no local work. Exceptions are logged and the current
        /// result is returned.
        /// </summary>
        protected async Task<ExecuteResult<LogoutResponsePayload>> ExecuteLogoutService(long lSessionId)
		{
			ExecuteResult<LogoutResponsePayload> oResult = new ExecuteResult<LogoutResponsePayload>();

			try
			{
				Logger.Trace($"[SessionModel:ExecuteLogoutService]");
				LogoutRequestPayload oRequestPayload = new LogoutRequestPayload();
				oRequestPayload.SessionID = lSessionId;

				// Invoke
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<LogoutRequest, LogoutRequestPayload, LogoutResponse, LogoutResponsePayload, LogoutService, LogoutResponsePayload>(oRequestPayload, oResult,
						                                       async (oResponsePayload, oExecuteResult) => 
															   {
																   // Success
																   Logger.Trace($"[SessionModel:ExecuteLogoutService] Success.");
																   oExecuteResult.Success = true;
															   });
				Logger.Trace($"[SessionModel:ExecuteLogoutService] Invoke complete.");
			}
			catch (Exception e)
			{
				Logger.Trace($"[SessionModel:ExecuteLogoutService] EXEPTION E=" + e.ToString());
			}

			Logger.Trace($"[SessionModel:ExecuteLogoutService] oResult=" + oResult?.ToString());
			return oResult;
		}

		/// <summary>
		/// Skips the service call and runs only the local cleanup.
		/// </summary>
		public async Task<bool> HostLogout()
		{
			// Host is logging out (can happen when logging in on another device)
			Logger.Trace($"[SessionModel:HostLogout]");
			return await HandleLogoutSuccess();
		}

		/// <summary>
		/// Virtual so derived models can add logout work. Example: with SessionID 4711 stored, the
		/// ID is read, then set to 0, then recorded in the event as Closed SessionID=4711. If
		/// clearing fails, no event, message or model cleanup happens and the shared login flag
		/// stays true.
		/// </summary>
		protected virtual async Task<bool> HandleLogoutSuccess()
		{
			bool bSuccess = false;

			// Record a logout event first so we do not lose SessionID number
			long lSessionID = await GetConfigurationValue<long>("SessionID");

			// Always clear the session - so that missing network/service does not stop it
			bSuccess = await ClearSession();
			if (bSuccess)
			{
                // Record a logout
                Logger.Trace($"[SessionModel:HandleLogoutSuccess] Record AppEvent");
				AppEventModel oEventModel = new AppEventModel();
				await oEventModel.Add("Logout", "Closed SessionID=" + lSessionID.ToString(), AppEventCategoryType.Session, AppEventPriorityType.Informative);
                
				// Report logout
				Logger.Trace($"[SessionModel:HandleLogoutSuccess] Publish Logout");
				SessionEventMessage oEventMessage = new SessionEventMessage();
				oEventMessage.SessionEvent = SessionEvent.Logout;
				oEventMessage.PublishAsync();

                // We want the user to start fresh.  Even though on login we usually load the current open patrol from the server,
                // we want the user to click this option if they need to continue a patrol or violation.
				PatrolModel oPatrolModel = new PatrolModel();
				await oPatrolModel.SessionClosed();

				PropertyModel oPropertyModel = new PropertyModel();
				await oPropertyModel.SessionClosed();

				ViolationModel oViolationModel = new ViolationModel();
				await oViolationModel.SessionClosed();

                // Reset the event handler status so that when we login again it can load everything
                HandledLoginSuccess = false;
			}

			Logger.Trace($"[SessionModel:HandleLogoutSuccess] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		#endregion

		#region Common Functions (Public)

		/// <summary>
		/// Logout is allowed only when the outbox model resolves and reports zero pending items;
		/// for example, three unsent items give false, and so does a null outbox model.
		/// </summary>
		public async Task<bool> CheckLogout()
		{
			// Determines if the app has any outstanding data that cannot be logged out of
			bool bCanLogout = false;
			Logger.Trace($"[SessionModel:CheckLogout]");
			OutboxBackgroundModel oOutboxModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
            if (oOutboxModel != null)
			{
				int iPendingCount = await oOutboxModel.GetPendingCount();
				Logger.Trace($"[SessionModel:CheckLogout] iPendingCount=" + iPendingCount.ToString());
				if (iPendingCount == 0)
				{
					// Can logout
					bCanLogout = true;
				}
			}
			Logger.Trace($"[SessionModel:CheckLgout] bCanLogout=" + bCanLogout.ToString());
			return bCanLogout;
		}

		/// <summary>
		/// Writing 0 is the whole of the local session reset. The result is that of the
		/// configuration write, which the logout handler checks and the failed-login handler
		/// returns.
		/// </summary>
		public async Task<bool> ClearSession()
		{
			bool bSuccess = false;
			Logger.Trace($"[SessionModel:ClearSession]");

			// Clear the session
			bSuccess = await SetConfigurationValue<long>("SessionID", 0L);

			Logger.Trace($"[SessionModel:ClearSession] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		/// <summary>
		/// Reads the CompanyID stored by SaveGeneralConfiguration during login.
		/// </summary>
		public async Task<int> GetCompanyID()
		{
			int iCompanyID = await GetConfigurationValue<int>("CompanyID");
			Logger.Trace($"[SessionModel:GetCompanyID] iCompanyID=" + iCompanyID.ToString());
			return iCompanyID;
		}

		#endregion
		
	}
}
