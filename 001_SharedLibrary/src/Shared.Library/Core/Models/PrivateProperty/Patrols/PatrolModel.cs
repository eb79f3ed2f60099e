/*
 * Keeps the device's selected patrol job and lot in the configuration values "PPPatrolJobID" and
 * "PPCompanyLotID", and rebuilds the geofence whenever they change. Local changes are queued as
 * typed outbox messages, each with a small context object: status updates, assignment requests,
 * and notices that a job was assigned, updated or unassigned. The outbox later hands each stored
 * message back to SendMessage, which picks a handler by the stored type name. Each handler calls a
 * patrol web service through ServiceInvoker, brings the local PatrolDataModel store in line with
 * the result, and raises alerts that ShouldAlert limits per job. The data model, outbox, alert
 * manager and geolocation model are all resolved from the TinyIoC container on every call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Geolocation;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols
{
	/// <summary>
	/// Patrol Model
	/// </summary>
	/// <date>7/24/2018</date>
	public class PatrolModel : RangerModel, BririDex.Shared.Core.Database.Outbox.IOutboxSender
	{
		/// <summary>
		/// INVALID ID Constant
		/// </summary>
		public const long INVALID_ID = -1;

		/// <summary>
		/// Constructor
		/// </summary>
		public PatrolModel() : base()
		{
			// Only writes a trace entry after the base constructor runs. Apart from the constant,
			// this class declares no fields; its methods get their state from configuration values
			// and container-resolved services on each call.
			Logger.Trace("[PatrolModel:GetPatrols]");
		}

		/// <summary>
		/// Set Selected Patrol And Lot
		/// </summary>
		/// <param name="oPatrol"></param>
		/// <returns></returns>
		public async Task<bool> SetSelectedPatrolAndLot(Patrol oPatrol)
		{
			bool bSuccess = false;
			// A null patrol returns false without touching configuration. Otherwise the job and
			// lot IDs are handed to the protected overload, which saves them and rebuilds the
			// geofence.
			if (oPatrol != null)
			{
				Logger.Trace("[PatrolModel:SetSelectedPatrolAndLot:2] oPatrol=" + oPatrol);
				bSuccess = await SetSelectedPatrolAndLot(oPatrol.PatrolJobID, oPatrol.CompanyLotID);
			}
			return bSuccess;
		}

		/// <summary>
		/// Set Selected Patrol And Lot
		/// </summary>
		/// <param name="lCompanyLotID"></param>
		/// <returns></returns>
		public async Task<bool> SetSelectedPatrolAndLot(long lCompanyLotID)
		{
			bool bSuccess = false;

			// Starts as INVALID_ID. A lot with no stored job, or an unresolved data model, is
			// therefore still selected, with the job ID saved as -1.
			long lPatrolJobID = INVALID_ID;

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				var oPatrolJobs = await oPatrolDataModel.QueryByCompanyLotID(lCompanyLotID);
				// Only the first job the query returns is used. If several jobs share the lot, the
				// others are ignored, and which one comes first depends on QueryByCompanyLotID's
				// ordering.
				if (oPatrolJobs != null && oPatrolJobs.Count > 0)
				{
					lPatrolJobID = oPatrolJobs[0].PatrolJobID;
				}
			}
			
			// The lot is stored even when no job was found. For example, lot 42 with no jobs
			// stores PPPatrolJobID=-1 and PPCompanyLotID=42, and the geofence is rebuilt for job
			// -1.
			bSuccess = await SetSelectedPatrolAndLot(lPatrolJobID, lCompanyLotID);

			Logger.Trace("[PatrolModel:SetSelectedPatrolAndLot:3] bSuccess=" + bSuccess);

			return bSuccess;
		}

		/// <summary>
		/// Set Seleccted Patrol And Lot
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <param name="lCompanyLotID"></param>
		/// <returns></returns>
		protected async Task<bool> SetSelectedPatrolAndLot(long lPatrolJobID, long lCompanyLotID)
		{
			bool bSuccess = false;

			Logger.Trace("[PatrolModel:SetSelectedPatrolAndLot] lPatrolJobID=" + lPatrolJobID + ", lCompanyLotID" + lCompanyLotID);

			// The job ID is written before the lot ID. If the first write fails, the lot key keeps
			// its old value and no geofence is set. The two keys can only fall out of step when
			// the second write fails.
			bSuccess = await SetConfigurationValue<long>("PPPatrolJobID", lPatrolJobID);
			if (bSuccess)
			{
				bSuccess = await SetConfigurationValue<long>("PPCompanyLotID", lCompanyLotID);
			}

			if (bSuccess)
			{
				// SetGeofence reads PPPatrolJobID back through GetPatrol, so it must run after
				// both values are saved. Its own result is ignored and does not change bSuccess.
				await SetGeofence();
			}			
			
			Logger.Trace("[PatrolModel:SetSelectedPatrolAndLot] bSuccess=" + bSuccess);

			return bSuccess;
		}

		/// <summary>
		/// Clear Selected Patrol And Lot
		/// </summary>
		/// <returns></returns>
		public async Task<bool> ClearSelectedPatrolAndLot()
		{
			bool bSuccess = false;
			// Both keys are reset to INVALID_ID in the same order used for selection. SetGeofence
			// then looks up job -1, and if the PatrolGeofence built from that lookup is not valid,
			// null is passed to the geolocation model.
			bSuccess = await SetConfigurationValue<long>("PPPatrolJobID", INVALID_ID);
			if (bSuccess)
			{
				bSuccess = await SetConfigurationValue<long>("PPCompanyLotID", INVALID_ID);
			}

			if (bSuccess)
			{
				await SetGeofence();
			}

			Logger.Trace("[PatrolModel:ClearSelectedPatrolAndLot] bSuccess=" + bSuccess);
			return bSuccess;
		}

		/// <summary>
		/// Get all Patrols
		/// </summary>
		/// <returns></returns>
		public async Task<List<Patrol>> GetPatrols()
		{
			Logger.Trace("[PatrolModel:GetPatrols]");

			// Stays null when PatrolDataModel cannot be resolved, so a null return is different
			// from an empty list returned by the store.
			List<Patrol> oResult = null;

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				oResult = await oPatrolDataModel.QueryAllPatrols();
			}
			// The trace joins every patrol's ToString with no separator, and logs a fixed marker
			// when the result is null.
			Logger.Trace("[PatrolModel:GetPatrols] oPatrols=" + (oResult != null ? string.Concat(oResult.Select(o => o.ToString())) : "NULL!!!"));

			return oResult;
		}

		/// <summary>
		/// Get Selected Patrol
		/// Overload uses the selected patrol job ID
		/// </summary>
		/// <returns></returns>
		public async Task<Patrol> GetPatrol()
		{
			Logger.Trace("[PatrolModel:GetPatrol]");
			// The selected job ID is read from configuration on every call. After
			// ClearSelectedPatrolAndLot it is INVALID_ID, and the lookup still runs with -1.
			long lPatrolJobID = await GetConfigurationValue<long>("PPPatrolJobID");
			return await GetPatrol(lPatrolJobID);
		}

		/// <summary>
		/// Get Patrol
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		public async Task<Patrol> GetPatrol(long lPatrolJobID)
		{
			Logger.Trace("[PatrolModel:GetPatrol] lPatrolJobID=" + lPatrolJobID);

			Patrol oResult = null;

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				// Stays null when no row matches this job ID or the data model is not registered.
				oResult = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);				
			}
			Logger.Trace("[PatrolModel:GetPatrols] oPatrol=" + StringUtilities.ForceString(oResult, "NULL!!"));

			return oResult;
		}

		/// <summary>
		/// Check if a patrol is assigned (exists)
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		public async Task<bool> IsPatrolAssigned(long lPatrolJobID)
		{
			bool bResult = false;

			Logger.Trace("[PatrolModel:IsPatrolAssigned] lPatrolJobID=" + lPatrolJobID);

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				// Returns false without querying when the data model cannot be resolved; otherwise
				// returns the data model's answer unchanged.
				bResult = await oPatrolDataModel.QueryIsPatrolAssigned(lPatrolJobID);
			}

			Logger.Trace("[PatrolModel:IsPatrolAssigned] bAssigned=" + bResult);

			return bResult;
		}

		/// <summary>
		/// Is Lot Assigned
		/// </summary>
		/// <param name="lCompanyLotID"></param>
		/// <returns></returns>
		public async Task<bool> IsLotAssigned(long lCompanyLotID)
		{
			bool bResult = false;

			Logger.Trace($"[PatrolModel:IsLotAssigned] lCompanyLotID={lCompanyLotID}");

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				// Same pattern as IsPatrolAssigned, but the query is by company lot rather than by
				// patrol job.
				bResult = await oPatrolDataModel.QueryIsPatrolAssignedByCompanyLotID(lCompanyLotID);
			}

			Logger.Trace($"[PatrolModel:IsLotAssigned] bAssigned={bResult}");

			return bResult;
		}

		/// <summary>
		/// Update Patrol Status
		/// </summary>
		/// <param name="oPatrol"></param>
		/// <param name="sNewStatus"></param>
		/// <returns></returns>
		public async Task<bool> UpdatePatrolStatus(Patrol oPatrol, string sNewStatus)
		{
			bool bSuccess = false;

			if (oPatrol != null)
			{
				// One timestamp is taken and used for both the local row and the queued message,
				// so the server receives the same status time the device stored.
				DateTime dStatusTime = DateTime.Now;

				PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
				if (oPatrolDataModel != null)
				{
					// The outbox message is only built after the local update succeeds. A failed
					// local write queues nothing and returns false.
					bSuccess = await oPatrolDataModel.UpdatePatrolStatus(oPatrol, sNewStatus, dStatusTime);
					if (bSuccess)
					{
						// The payload carries the job ID, session ID, status and time. The session
						// ID is read now and stored in the message, so it is the session in effect
						// at enqueue time that gets sent.
						PatrolStatusUpdateOutboxMessage oRequestPayload = new PatrolStatusUpdateOutboxMessage();
						oRequestPayload.Context.patrolJobID = oPatrol.PatrolJobID;
						oRequestPayload.Context.sessionID = await GetConfigurationValue<long>("SessionID");
						oRequestPayload.Status.status = sNewStatus;
						oRequestPayload.Status.statusTime = dStatusTime;

						// The context records the job and the new status. OutboxPatrolStatusUpdate
						// later reads Status from it to decide whether a CLEAR status removes the
						// local row and raises the cleared alert.
						PatrolStatusUpdateOutboxContext oOutboxContext = new PatrolStatusUpdateOutboxContext();
						oOutboxContext.PatrolJobID = oPatrol.PatrolJobID;
						oOutboxContext.Status = sNewStatus;

						OutboxBackgroundModel oOutboxBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
						if (oOutboxBackgroundModel != null)
						{
							// The value returned to the caller becomes the outbox Add result.
							bSuccess = oOutboxBackgroundModel.Add(oRequestPayload, oOutboxContext);
						}
					}
				}
			}

			Logger.Trace("[PatrolModel:UpdatePatrolStatus] bSuccess=" + bSuccess);

			return bSuccess;
		}

		/// <summary>
		/// Request Patrol
		/// </summary>
		/// <returns></returns>
		public async Task<bool> RequestPatrolAssignment(long lCompanyLotID, bool bAllLotsForCompany)
		{
			bool bSuccess = false;

			Logger.Trace("[PatrolModel:RequestPatrol] bSuccess=" + bSuccess);

			PatrolAssignmentRequestOutboxMessage oRequestPayload = new PatrolAssignmentRequestOutboxMessage();
			// The session ID is captured at enqueue time. At send time,
			// OutboxPatrolAssignmentRequest deserializes this payload and passes it to
			// ExecuteSaveFromSession as the request.
			oRequestPayload.SessionID = await GetConfigurationValue<long>("SessionID");
			oRequestPayload.CompanyLotID = lCompanyLotID;
			// The caller's bAllLotsForCompany flag is stored under the message field
			// AllLotsInProperty.
			oRequestPayload.AllLotsInProperty = bAllLotsForCompany;

			OutboxBackgroundModel oOutboxBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
			if (oOutboxBackgroundModel != null)
			{
				// No context is passed, so the send handler reads only MessageJson for this
				// message type.
				bSuccess = oOutboxBackgroundModel.Add(oRequestPayload, null);
			}

			return bSuccess;
		}

		/// <summary>
		/// Enqueue Patrol Assigned
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		public async Task<bool> EnqueuePatrolAssigned(long lPatrolJobID)
		{
			bool bHandled = false;

			try
			{
				Logger.Trace("[PatrolModel:EnqueuePatrolAssigned]");

				PatrolAssignedOutboxMessage oRequestPayload = new PatrolAssignedOutboxMessage();
				// Nothing is read locally before queuing. The message holds only the job ID, and
				// OutboxPatrolAssigned fetches the full patrol from the server when the message is
				// sent.
				oRequestPayload.ID = lPatrolJobID;

				PatrolOutboxContext oOutboxContext = new PatrolOutboxContext();
				oOutboxContext.PatrolJobID = lPatrolJobID;

				OutboxBackgroundModel oOutboxBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
				if (oOutboxBackgroundModel != null)
				{
					// Add's return value is ignored. bHandled only means the outbox model was
					// found and Add did not throw.
					oOutboxBackgroundModel.Add(oRequestPayload, oOutboxContext);
					bHandled = true;
				}
			}
			catch (Exception e)
			{
				// Any exception returns false. This method has no await, so it finishes
				// synchronously even though it returns a Task.
				Logger.Trace("[PatrolModel:EnqueuePatrolAssigned] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:EnqueuePatrolAssigned] bHandled=" + bHandled);
			return bHandled;
		}

		/// <summary>
		/// Enqueue Patrol Updated
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		public async Task<bool> EnqueuePatrolUpdated(long lPatrolJobID)
		{
			bool bHandled = false;

			try
			{
				Logger.Trace("[PatrolModel:EnqueuePatrolUpdated] lPatrolJobID=" + lPatrolJobID);

				PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
				if (oPatrolDataModel != null)
				{
					// The local store is checked first. An update is queued only for jobs already
					// stored on this device; an unknown job is logged and still returns true with
					// nothing queued.
					Patrol oDbPatrolJob = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);
					if (oDbPatrolJob != null)
					{
						Logger.Trace("[PatrolModel:EnqueuePatrolUpdated] Patrol is assigned to this driver");

						PatrolUpdatedOutboxMessage oRequestPayload = new PatrolUpdatedOutboxMessage();
						oRequestPayload.ID = lPatrolJobID;

						PatrolOutboxContext oOutboxContext = new PatrolOutboxContext();
						oOutboxContext.PatrolJobID = lPatrolJobID;

						OutboxBackgroundModel oOutboxBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
						if (oOutboxBackgroundModel != null)
						{
							oOutboxBackgroundModel.Add(oRequestPayload, oOutboxContext);
							bHandled = true;
						}
					}
					else
					{
						Logger.Trace("[PatrolModel:EnqueuePatrolUpdated] Patrol NOT assigned to this driver");
						bHandled = true;
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:EnqueuePatrolUpdated] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:EnqueuePatrolUpdated] bHandled=" + bHandled);
			return bHandled;
		}

		/// <summary>
		/// Enquue Patrol Unassigned
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		public async Task<bool> EnqueuePatrolUnassigned(long lPatrolJobID)
		{
			bool bHandled = false;

			try
			{
				Logger.Trace("[PatrolModel:EnqueuePatrolUnassigned] lPatrolJobID=" + lPatrolJobID);

				PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
				if (oPatrolDataModel != null)
				{
					// Same local check as EnqueuePatrolUpdated: only jobs present in the store get
					// an unassign message, and unknown jobs return true with nothing queued.
					Patrol oDbPatrolJob = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);
					if (oDbPatrolJob != null)
					{
						Logger.Trace("[PatrolModel:EnqueuePatrolUnassigned] Patrol is assigned to this driver");

						PatrolUnassignedOutboxMessage oRequestPayload = new PatrolUnassignedOutboxMessage();
						// The unassign message has the same shape as a status update, with the
						// status UNASSIGNED. It is sent through the same SaveStatus service at
						// send time, and unlike a status update it carries no status time here.
						oRequestPayload.Context.sessionID = await GetConfigurationValue<long>("SessionID");
						oRequestPayload.Context.patrolJobID = lPatrolJobID;
						oRequestPayload.Status.status = "UNASSIGNED";

						PatrolOutboxContext oOutboxContext = new PatrolOutboxContext();
						oOutboxContext.PatrolJobID = lPatrolJobID;

						OutboxBackgroundModel oOutboxBackgroundModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
						if (oOutboxBackgroundModel != null)
						{
							oOutboxBackgroundModel.Add(oRequestPayload, oOutboxContext);
							bHandled = true;
						}
					}
					else
					{
						Logger.Trace("[PatrolModel:EnqueuePatrolUnassigned] Patrol NOT assigned to this driver");
						bHandled = true;
					}
				}
			}
			catch(Exception e)
			{
				Logger.Trace("[PatrolModel:EnqueuePatrolUnassigned] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:EnqueuePatrolUnassigned] bHandled=" + bHandled);
			return bHandled;
		}

		#region Outbound Message Handling

		/// <summary>
		/// Send Message
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		public async Task<bool> SendMessage(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			
			// Stays null if the message is null or its type name matches none of the handlers. In
			// that case bSent is false.
			OutboxResult oOutboxResult = null;

			Logger.Trace("[PatrolModel:SendMessage] oOutboxMessage=" + StringUtilities.ForceString(oOutboxMessage));

			if (oOutboxMessage != null)
			{
				// Dispatch compares the stored type name with each message class's full name.
				// Renaming or moving one of these classes changes the match for messages already
				// waiting in the outbox.
				if ( oOutboxMessage.MessageTypeName.Equals(typeof(PatrolAssignedOutboxMessage).FullName) )
				{					
					oOutboxResult = await OutboxPatrolAssigned(oOutboxMessage);
				}
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(PatrolUpdatedOutboxMessage).FullName) )
				{
					oOutboxResult = await OutboxPatrolUpdated(oOutboxMessage);
				}
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(PatrolUnassignedOutboxMessage).FullName) )
				{
					oOutboxResult = await OutboxPatrolUnassigned(oOutboxMessage);
				}
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(PatrolStatusUpdateOutboxMessage).FullName) )
				{
					oOutboxResult = await OutboxPatrolStatusUpdate(oOutboxMessage);
				}
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(PatrolAssignmentRequestOutboxMessage).FullName) )
				{
					oOutboxResult = await OutboxPatrolAssignmentRequest(oOutboxMessage);
				}
			}

			// Sent comes straight from the handler. Some handlers report success even when the
			// host returned an error, so Sent is not always the web result.
			bool bSent = oOutboxResult?.Sent ?? false;

			Logger.Trace("[PatrolModel:SendMessage] Log To AppEvents");
			// The app event is logged on every call, including null and unmatched messages, which
			// log with a null result.
			await LogAppEvent(oOutboxMessage, oOutboxResult);

			Logger.Trace("[PatrolModel:SendMessage] bSent=" + bSent);

			return bSent;
		}

		/// <summary>
		/// Outbox Patrol Assigned
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxPatrolAssigned(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;

			// Set when the host executed a call but reported failure. The message is then reported
			// as sent, and any local row for the job is deleted at the end of this method.
			bool bDeletePatrol = false;

			// Holds the metadata of the first web call (GetByID). It is the metadata returned in
			// the OutboxResult even when later calls run.
			BririDex.Shared.Core.Models.TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[PatrolModel:OutboxPatrolAssigned]");

				// Both JSON parts must deserialize. If either comes back null, no web call is made
				// and false is returned.
				PatrolOutboxContext oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
				PatrolAssignedOutboxMessage oPatrolAssignedOutboxMessage = JsonConvert.DeserializeObject<PatrolAssignedOutboxMessage>(oOutboxMessage.MessageJson);

				if (oOutboxContext != null && oPatrolAssignedOutboxMessage != null)
				{
					ExecuteResult<GetByIDResponsePayload> oExecuteResult = await ExecuteGetPatrolByID(oPatrolAssignedOutboxMessage);
					oMetaData = oExecuteResult.TransactionMetaData;

					Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Execution 1 complete");

					if (oExecuteResult.Success)
					{
						Patrol oPatrol = null;
						// Only the first returned job is converted. An empty PatrolJobs list
						// throws at index 0, and the catch below logs it and returns false.
						if (oExecuteResult.Result != null && oExecuteResult.Result.PatrolJobs != null)
						{
							oPatrol = PatrolConverter(oExecuteResult.Result.PatrolJobs[0]);
						}

						if (oPatrol != null)
						{
							Logger.Trace("[PatrolModel:OutboxPatrolAssigned] oPatrol=" + oPatrol);

							DateTime dStatusTime = DateTime.Now;

							PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
							if (oPatrolDataModel != null)
							{
								// Keeps one row per job. A new row is inserted with status
								// ASSIGNED and the current time. An existing row is overwritten
								// with the server's data, without forcing that status.
								if ( !await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID) )
								{
									Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Not already Assigned");

									oPatrol.Status = "ASSIGNED";
									oPatrol.StatusTime = dStatusTime;
									bSuccess = await oPatrolDataModel.InsertPatrol(oPatrol);

									// The read-back row is only traced and does not affect the
									// result.
									Patrol oReadBack = await oPatrolDataModel.QueryByPatrolID(oPatrol.PatrolJobID);
									Logger.Trace("[PatrolModel:OutboxPatrolAssigned] $$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$$");
									Logger.Trace("[PatrolModel:OutboxPatrolAssigned] oReadBack=" + StringUtilities.ForceString(oReadBack));
								}
								else
								{
									Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Already Assigned");
									bSuccess = await oPatrolDataModel.UpdatePatrol(oPatrol);
								}
							
								Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Step 1 complete. bSuccess=" + bSuccess);

								if (bSuccess)
								{
									// Get Device Config
									ViolationModel oViolationModel = new ViolationModel();
									// Device configuration is requested for the lot of the first
									// returned job. Only its Success and Executed flags are used
									// in this method.
									ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload> oExecuteResultConfig = await oViolationModel.ExecuteListDeviceConfigBySessionAndLot(oExecuteResult.Result.PatrolJobs[0].companyLotID);
									bSuccess = oExecuteResultConfig.Success;
									Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Step 2 complete. bSuccess=" + bSuccess);

									if (bSuccess)
									{
										// The server is told ASSIGNED with the same time stored
										// locally. Whatever the answer, the selection check below
										// still runs; the alerts depend on its success.
										ExecuteResult<SaveStatusResponsePayload> oExecuteResultStatus = await ExecuteSaveStatus(oOutboxContext.PatrolJobID, "ASSIGNED", dStatusTime);
										bSuccess = oExecuteResultStatus.Success;
										Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Step 3 complete. bSuccess=" + bSuccess);
										
										PropertyModel oPropertyModel = new PropertyModel();
										Lot oSelectedLot = await oPropertyModel.GetLot();
										// If the user's selected lot is this patrol's lot, the
										// selection is redone. For example, with lot 42 selected
										// and a new job on lot 42, the jobs for lot 42 are queried
										// again, the first is stored and the geofence is rebuilt.
										if (oSelectedLot != null && oSelectedLot.CompanyLotID == oPatrol.CompanyLotID)
										{
											Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Set Selected");
											await SetSelectedPatrolAndLot(oSelectedLot.CompanyLotID);
										}

										bool bShouldAlert = false;
										if (bSuccess)
										{
											// When ShouldAlert returns true it also stamps
											// LastAlertDateTime. Another alert for the same job
											// within 30 seconds is then suppressed by the
											// assigned, updated and unassigned handlers.
											bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
										}
										Logger.Trace("[PatrolModel:OutboxPatrolAssigned] bShouldAlert=" + bShouldAlert);
										// The non-short-circuit & is applied to two bools that are
										// already computed, so the result matches &&.
										if (bSuccess & bShouldAlert)
										{
											var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
											if (oAlertManager != null)
											{
												DateTime dStartTime = DateTime.Now;

												oAlertManager.Notify(
													"New Patrol",
													"A Patrol was added.  Detail:\n\n"
													+ "Property: " + StringUtilities.ForceString(oPatrol.PropertyName) + "\n"
													+ "Lot: " + StringUtilities.ForceString(oPatrol.LotName) + "\n"
													+ "Address: " + StringUtilities.ForceString(oPatrol.PhysicalAddress1) + "\n"
													+ "Patrol Job ID: " + StringUtilities.ForceString(oPatrol.PatrolJobID) + "\n",
													RangerAlertType.TimedAndLogged,
													BririDex.Shared.Core.UI.Alert.AlertPriority.Normal,
													true
												);
											}
										}

										if (bSuccess)
										{
											// Violation summaries are built for this single
											// patrol. If any violation is flagged Tow Now, a
											// highest-priority alert is raised; this alert is not
											// throttled by ShouldAlert.
											List<ViolationSummary<Patrol>> oViolationSummaryList = await oViolationModel.GetViolationSummary<Patrol>(new List<Patrol>() { oPatrol });
											if (oViolationSummaryList != null && oViolationSummaryList.Count > 0)
											{
												var oViolationSummary = oViolationSummaryList[0];
												if (oViolationSummary != null && oViolationSummary.HasTowNow)
												{
													// Plural suffix: a TowNowCount of 1 reads "1
													// violation", and 3 reads "3 violations".
													var sS = oViolationSummary.TowNowCount > 1 ? "s" : "";													
													string sExtra = $"{oViolationSummary.TowNowCount} violation{sS}";

													TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>().Notify(										
														"Tow Now",
														"A Patrol has " + sExtra + " flagged Tow Now.  Detail:\n\n"
														+ "Property: " + StringUtilities.ForceString(oPatrol?.PropertyName) + "\n"
														+ "Lot: " + StringUtilities.ForceString(oPatrol?.LotName) + "\n"
														+ "Address: " + StringUtilities.ForceString(oPatrol?.PhysicalAddress1) + "\n"
														+ "Patrol Job ID: " + StringUtilities.ForceString(oPatrol?.PatrolJobID) + "\n",
														RangerAlertType.None,
														BririDex.Shared.Core.UI.Alert.AlertPriority.Highest,
														true
													);
												}
											}
										}

										// SaveStatus executed but reported failure. The message
										// still counts as sent, and the row inserted or updated
										// above is deleted. When Executed is false, bSuccess stays
										// false and the row is kept.
										if (!oExecuteResultStatus.Success && oExecuteResultStatus.Executed)
										{
											bSuccess = true;
											bDeletePatrol = true;
											Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResultStatus.  Host reported error.");
										}
									}
									else if (oExecuteResultConfig.Executed)
									{
										// The device-config call executed but failed. It is
										// treated like the SaveStatus case: report success and
										// delete the local row. SaveStatus and the alerts were
										// never reached.
										bSuccess = true;
										bDeletePatrol = true;
										Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResultConfig.  Host reported error.");
									}
								}
							}
						}
					}
					else if (oExecuteResult.Executed)
					{
						// GetByID executed but failed, so nothing was inserted. The delete step
						// still removes any row for this job that was stored before.
						bSuccess = true;
						bDeletePatrol = true;
						Logger.Trace("[PatrolModel:OutboxPatrolAssigned] Safety Net for oExecuteResult.  Host reported error.");
					}
				}

				Logger.Trace($"[PatrolModel:OutboxPatrolAssigned] bDeletePatrol={bDeletePatrol}");

				if ( bDeletePatrol )
				{
					// oOutboxContext is non-null here, because bDeletePatrol is only set inside
					// the branch that checked it. The row is deleted only if the store reports the
					// job as assigned.
					PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
					if (oPatrolDataModel != null)
					{
						bool bDeleted = false;
						if ( await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
						{
							bDeleted = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);
						}
						Logger.Trace($"[PatrolModel:OutboxPatrolAssigned] deleted={bDeleted}");
					}
				}				
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:OutboxPatrolAssigned] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:OutboxPatrolAssigned] bSuccess=" + bSuccess);

			return new OutboxResult(bSuccess, oMetaData);
		}

		/// <summary>
		/// Outbox Patrol Updated
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxPatrolUpdated(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;

			BririDex.Shared.Core.Models.TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[PatrolModel:OutboxPatrolUpdated]");

				// The context is not null-checked. A null context throws when PatrolJobID is read
				// below, and the catch returns false.
				PatrolOutboxContext oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
				PatrolUpdatedOutboxMessage oPatrolUpdatedOutboxMessage = JsonConvert.DeserializeObject<PatrolUpdatedOutboxMessage>(oOutboxMessage.MessageJson);

				ExecuteResult<GetByIDResponsePayload> oExecuteResult = await ExecuteGetPatrolByID(oPatrolUpdatedOutboxMessage);

				oMetaData = oExecuteResult.TransactionMetaData;

				Logger.Trace("[PatrolModel:OutboxPatrolUpdated] Execution complete");

				if (oExecuteResult.Success)
				{
					PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
					if (oPatrolDataModel != null)
					{
						// The server's copy replaces the local row only for jobs this device
						// already holds. Unknown jobs are acknowledged as successful, and no row
						// is inserted for them.
						if (await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID) )
						{
							Logger.Trace("[PatrolModel:OutboxPatrolUpdated] Assigned");
							
							bSuccess = await oPatrolDataModel.UpdatePatrol(PatrolConverter(oExecuteResult.Result.PatrolJobs[0]));
						}
						else
						{
							Logger.Trace("[PatrolModel:OutboxPatrolUpdated] Not Assigned");

							bSuccess = true;
						}

						bool bShouldAlert = false;
						if (bSuccess)
						{
							// ShouldAlert returns false for jobs that have no local row, so an
							// updated alert is only raised for jobs stored locally and not alerted
							// in the last 30 seconds.
							bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
						}
						Logger.Trace("[PatrolModel:OutboxPatrolAssigned] bShouldAlert=" + bShouldAlert);
						if (bSuccess & bShouldAlert)
						{
							Patrol oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);
							var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
							if (oAlertManager != null)
							{
								string sAlertMessage = null;
								if ( oPatrol == null )
								{
									DateTime dToDateTime = DateTime.Now;
									sAlertMessage = "A Patrol was updated at " + dToDateTime;
								}
								else
								{
									sAlertMessage = 
										"A Patrol was updated.  Detail:\n\n"
										+ "Property: " + StringUtilities.ForceString(oPatrol.PropertyName) + "\n"
										+ "Lot: " + StringUtilities.ForceString(oPatrol.LotName) + "\n"
										+ "Address: " + StringUtilities.ForceString(oPatrol.PhysicalAddress1) + "\n"
										+ "Patrol Job ID: " + StringUtilities.ForceString(oPatrol.PatrolJobID) + "\n"
										;
								}

								oAlertManager.Notify(
									"Updated Patrol",
									sAlertMessage,
									RangerAlertType.TimedAndLogged,
									BririDex.Shared.Core.UI.Alert.AlertPriority.Normal,
									true
								);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:OutboxPatrolUpdated] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:OutboxPatrolUpdated] bSuccess=" + bSuccess);

			return new OutboxResult(bSuccess, oMetaData);
		}

		/// <summary>
		/// Outbox Patrol Unassigned
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxPatrolUnassigned(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;

			BririDex.Shared.Core.Models.TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[PatrolModel:OutboxPatrolUnassigned]");

				PatrolOutboxContext oOutboxContext = JsonConvert.DeserializeObject<PatrolOutboxContext>(oOutboxMessage.ContextJson);
				PatrolUnassignedOutboxMessage oPatrolUnassignedOutboxMessage = JsonConvert.DeserializeObject<PatrolUnassignedOutboxMessage>(oOutboxMessage.MessageJson);

				// The server is told UNASSIGNED first. The local row is removed only after the
				// call succeeds, so a failed call leaves the patrol on the device and returns
				// false.
				ExecuteResult<SaveStatusResponsePayload> oExecuteResult = await ExecuteSaveStatus(oPatrolUnassignedOutboxMessage);

				oMetaData = oExecuteResult.TransactionMetaData;

				Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] Execution complete");
			
				if (oExecuteResult.Success)
				{					
					PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
					if (oPatrolDataModel != null)
					{
						// The row is read before it is deleted, so the alert can still show its
						// property, lot and address.
						Patrol oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);
						if (await oPatrolDataModel.QueryIsPatrolAssigned(oOutboxContext.PatrolJobID))
						{
							Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] Assigned");

							// The delete result is only logged; success is reported whether or not
							// a row was removed.
							bSuccess = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);
							Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] Delete operation bSuccess=" + bSuccess);

							bSuccess = true;
						}
						else
						{
							Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] Not Assigned");

							bSuccess = true;
						}

						bool bShouldAlert = false;
						if (bSuccess)
						{
							bShouldAlert = await ShouldAlert(oOutboxContext.PatrolJobID, true);
						}
						Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] bShouldAlert=" + bShouldAlert);
						// This alert depends only on bSuccess. bShouldAlert is computed and logged
						// above, and ShouldAlert may stamp LastAlertDateTime, but it does not
						// decide whether this alert is shown.
						if (bSuccess)
						{
							var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
							if (oAlertManager != null)
							{
								string sAlertMessage;
								if ( oPatrol == null )
								{
									DateTime dStartTime = DateTime.Now;
									sAlertMessage = "A Patrol was removed at " + dStartTime;
								}
								else
								{
									sAlertMessage =
										"A Patrol was removed.  Detail:\n\n"
										+ "Property: " + StringUtilities.ForceString(oPatrol.PropertyName) + "\n"
										+ "Lot: " + StringUtilities.ForceString(oPatrol.LotName) + "\n"
										+ "Address: " + StringUtilities.ForceString(oPatrol.PhysicalAddress1) + "\n"
										+ "Patrol Job ID: " + StringUtilities.ForceString(oPatrol.PatrolJobID) + "\n";
								}

								var eType = RangerAlertType.TimedAndLogged;
								// If the removed job is the selected one, the alert type is Home
								// instead of TimedAndLogged. The selection keys themselves are not
								// cleared in this method.
								if ( await GetConfigurationValue<long>("PPPatrolJobID") == oOutboxContext.PatrolJobID )
								{
									Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] Bounce");
									eType = RangerAlertType.Home;
								}

								oAlertManager.Notify(
									"Unassigned Patrol", 
									sAlertMessage, 
									eType, 
									BririDex.Shared.Core.UI.Alert.AlertPriority.Normal,
									true
								);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:OutboxPatrolUnassigned] bSuccess=" + bSuccess);

			return new OutboxResult(bSuccess, oMetaData);
		}
		

		/// <summary>
		/// Outbox Patrol Status Update
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxPatrolStatusUpdate(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;
			
			BririDex.Shared.Core.Models.TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[PatrolModel:OutboxPatrolStatusUpdate]");

				PatrolStatusUpdateOutboxContext oOutboxContext = JsonConvert.DeserializeObject<PatrolStatusUpdateOutboxContext>(oOutboxMessage.ContextJson);
				PatrolStatusUpdateOutboxMessage oPatrolStatusUpdateOutboxMessage = JsonConvert.DeserializeObject<PatrolStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

				// Status updates are sent to the SaveStatus service. The result's Success becomes
				// the outcome, unless the CLEAR branch below applies.
				ExecuteResult<SaveStatusResponsePayload> oExecuteResult = await ExecuteSaveStatus(oPatrolStatusUpdateOutboxMessage);

				oMetaData = oExecuteResult.TransactionMetaData;
				bSuccess = oExecuteResult.Success;

				// Only a CLEAR status recorded in the context leads to local deletion and the
				// cleared alert. Any other status just passes the server result through.
				if (bSuccess && oOutboxContext != null && oOutboxContext.Status.Equals("CLEAR"))
				{
					PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
					if (oPatrolDataModel != null)
					{
						// The row is read before deletion so the alert can still show the patrol's
						// details. If no row exists, a message with the current time is shown
						// instead.
						Patrol oPatrol = await oPatrolDataModel.QueryByPatrolID(oOutboxContext.PatrolJobID);

						Logger.Trace("[PatrolModel:OutboxPatrolStatusUpdate] Delete");
						
						// As with unassignment, the delete result is only logged, and success is
						// then forced to true.
						bSuccess = await oPatrolDataModel.DeletePatrol(oOutboxContext.PatrolJobID);
						Logger.Trace("[PatrolModel:OutboxPatrolStatusUpdate] Delete operation bSuccess=" + bSuccess);

						bSuccess = true;						

						var oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
						if (oAlertManager != null)
						{
							string sAlertMessage;
							if (oPatrol == null)
							{
								DateTime dStartTime = DateTime.Now;
								sAlertMessage = "A Patrol was cleared at " + dStartTime;
							}
							else
							{
								sAlertMessage =
									"A Patrol was cleared.  Detail:\n\n"
									+ "Property: " + StringUtilities.ForceString(oPatrol.PropertyName) + "\n"
									+ "Lot: " + StringUtilities.ForceString(oPatrol.LotName) + "\n"
									+ "Address: " + StringUtilities.ForceString(oPatrol.PhysicalAddress1) + "\n"
									+ "Patrol Job ID: " + StringUtilities.ForceString(oPatrol.PatrolJobID) + "\n";
							}

							// The cleared alert always uses the Home type and is not throttled by
							// ShouldAlert.
							oAlertManager.Notify(
								"Cleared Patrol",
								sAlertMessage,
								RangerAlertType.Home,
								BririDex.Shared.Core.UI.Alert.AlertPriority.Normal,
								true
							);
						}
					}
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:OutboxPatrolStatusUpdate] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:OutboxPatrolStatusUpdate] bSuccess=" + bSuccess);

			return new OutboxResult(bSuccess, oMetaData);

		}

		/// <summary>
		/// Outbox Patrol Assignment Request
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxPatrolAssignmentRequest(BririDex.Shared.Core.Database.Outbox.OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;

			BririDex.Shared.Core.Models.TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[PatrolModel:OutboxPatrolAssignmentRequest]");

				// Assignment requests have no context. The deserialized message is passed as the
				// SaveFromSession request, and the outcome is the service's Success flag.
				PatrolAssignmentRequestOutboxMessage oPatrolAssignmentRequestOutboxMessage = JsonConvert.DeserializeObject<PatrolAssignmentRequestOutboxMessage>(oOutboxMessage.MessageJson);

				ExecuteResult<SaveFromSessionResponsePayload> oExecuteResult = await ExecuteSaveFromSession(oPatrolAssignmentRequestOutboxMessage);

				oMetaData = oExecuteResult.TransactionMetaData;
				bSuccess = oExecuteResult.Success;				
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:OutboxPatrolAssignmentRequest] EXCEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:OutboxPatrolAssignmentRequest] bSuccess=" + bSuccess);

			return new OutboxResult(bSuccess, oMetaData);
		}
		#endregion

		#region Assigned Specific

		/// <summary>
		/// Assigned Patrol - Called Locally after the engine is started
		/// </summary>
		/// <param name="lPatrolID"></param>
		/// <returns></returns>
		public async Task<bool> AssignedPatrol(long lPatrolID)
		{
			bool bSuccess = false;

			Logger.Trace("[PatrolModel:AssignedPatrol]");

			// Job IDs of zero or below are rejected without a server call.
			if (lPatrolID > 0)
			{
				var oExecuteResult = await ExecuteGetPatrolByID(lPatrolID);
				if (oExecuteResult.Success)
				{
					var oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
					if (oPatrolDataModel != null)
					{
						// Inserts the first returned job without checking for an existing row,
						// unlike OutboxPatrolAssigned. The stored status and times come from the
						// server data.
						bSuccess = await oPatrolDataModel.InsertPatrol(PatrolConverter(oExecuteResult.Result.PatrolJobs[0]));
					}
				}
			}

			Logger.Trace("[PatrolModel:AssignedPatrol] bSuccess=" + bSuccess);

			return bSuccess;
		}

		#endregion

		/// <summary>
		/// Patrol DTO <-> Model Converter
		/// </summary>
		/// <param name="oPatrolDataObject"></param>
		/// <returns></returns>
		protected QuameFen.Shared.Core.Database.PrivateProperty.Patrols.Patrol PatrolConverter(PatrolDataObject oPatrolDataObject)
		{
			Logger.Trace("[PatrolModel:PatrolConverter]");

			// Maps the web data object to a local row. ReceivedDate is set to the device's current
			// time and LastAlertDateTime to DateTime.MinValue, so ShouldAlert treats a freshly
			// inserted row as never alerted. Server times go through ToNullableLocalTime.
			return new Database.PrivateProperty.Patrols.Patrol()
			{
				PatrolJobID = oPatrolDataObject.id,
				CompanyLotID = oPatrolDataObject.companyLotID,
				LotID = oPatrolDataObject.lotID,
				ReceivedDate = DateTime.Now,
				LastAlertDateTime = DateTime.MinValue,
				CompanyID = oPatrolDataObject.companyID,
				CreateTime = oPatrolDataObject.createTime.ToNullableLocalTime(),
				JobDescription = oPatrolDataObject.jobDescription,
				Reason = oPatrolDataObject.reason,
				Notes = oPatrolDataObject.notes,
				ScheduledDate = oPatrolDataObject.scheduledDate.ToNullableLocalTime(),
				Status = oPatrolDataObject.status,
				AssignmentStatus = oPatrolDataObject.assignmentStatus,
				AssignedUsername = oPatrolDataObject.assignedUsername,
				AssignedSessionID = oPatrolDataObject.assignedSessionID,
				IsDeleted = oPatrolDataObject.isDeleted,
				PhysicalAddress = oPatrolDataObject.physicalAddress,
				PhysicalAddress1 = oPatrolDataObject.physicalAddress1,
				PhysicalCity = oPatrolDataObject.physicalCity,
				PhysicalState = oPatrolDataObject.physicalState,
				PhysicalZip = oPatrolDataObject.physicalZip,
				PhysicalPhone = oPatrolDataObject.physicalPhone,
				PhysicalLatitude = oPatrolDataObject.physicalLatitude,
				PhysicalLongitude = oPatrolDataObject.physicalLongitude,
				LotName = oPatrolDataObject.lotName,
				PropertyName = oPatrolDataObject.propertyName,
				AcctID = oPatrolDataObject.acctID,
				AccountCode = oPatrolDataObject.accountCode,
				AccountName = oPatrolDataObject.accountName,
				PatrolFlag = oPatrolDataObject.patrolFlag,
				PatrolPriority = oPatrolDataObject.patrolPriority,
				Zone = oPatrolDataObject.zone,
				ParkingGarageFlag = oPatrolDataObject.parkingGarageFlag,
				ParkingGarageHeightFeet = oPatrolDataObject.parkingGarageHeightFeet,
				ParkingGarageHeightInches = oPatrolDataObject.parkingGarageHeightInches,
				PermitsRequiredFlag = oPatrolDataObject.permitsRequiredFlag,
				LotSecurityFlag = oPatrolDataObject.lotSecurityFlag,
				TruckEntryPreferredStreet = oPatrolDataObject.truckEntryPreferredStreet,
				CustomerPickupPreferredLot = oPatrolDataObject.customerPickupPreferredLot,
				PoliceJurisdiction = oPatrolDataObject.policeJurisdiction,
				PoliceJurisdictionPhone = oPatrolDataObject.policeJurisdictionPhone,
				NumberedSpacesFlag = oPatrolDataObject.numberedSpacesFlag,
				NumberOfSpaces = oPatrolDataObject.numberOfSpaces,
				NumberOfVehicles = oPatrolDataObject.numberOfVehicles,
				LotNotes = oPatrolDataObject.lotNotes,
				MappingAvailableFlag = oPatrolDataObject.mappingAvailableFlag,
				Username = oPatrolDataObject.username,

			};
		}

		/// <summary>
		/// Execute Save Status
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <param name="sStatus"></param>
		/// <param name="dStatusTime"></param>
		/// <returns></returns>
		protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(long lPatrolJobID, string sStatus, DateTime dStatusTime)
		{			
			Logger.Trace("[PatrolModel:ExecuteSaveStatus:2]");

			// Builds the same request shape that the status and unassign outbox messages carry.
			// The session ID is read at call time rather than enqueue time.
			QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus.SaveStatusRequestPayload oRequestPayload = new QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus.SaveStatusRequestPayload();
			oRequestPayload.Context.patrolJobID = lPatrolJobID;
			oRequestPayload.Context.sessionID = await GetConfigurationValue<long>("SessionID");
			oRequestPayload.Status.status = sStatus;
			oRequestPayload.Status.statusTime = dStatusTime;

			return await ExecuteSaveStatus(oRequestPayload);
		}

		/// <summary>
		/// Execute Save Status
		/// </summary>
		/// <param name="oRequestPayload"></param>
		/// <returns></returns>
		protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(SaveStatusRequestPayload oRequestPayload)
		{
			// Created before the call, so an exception still returns this object rather than null,
			// and callers can read Success, Executed and TransactionMetaData from it.
			ExecuteResult < SaveStatusResponsePayload> oResult = new ExecuteResult<SaveStatusResponsePayload>();

			try
			{
				Logger.Trace("[PatrolModel:ExecuteSaveStatus]");
					
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				// ServiceInvoker receives the request, the result object and a success callback.
				// Success is set to true only inside that callback; the other fields callers read
				// are left to the invoker.
				oResult = await oServiceInvoker.InvokeWebServiceMethod
				<SaveStatusRequest, SaveStatusRequestPayload, SaveStatusResponse, SaveStatusResponsePayload, SaveStatusService, SaveStatusResponsePayload>(
					oRequestPayload,
					oResult,
					async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[PatrolModel:ExecuteSaveStatus:Success] Success");
						Logger.Trace("[PatrolModel:ExecuteSaveStatus:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));
						oExecuteResult.Success = true;
					}
				);

				Logger.Trace("[PatrolModel:ExecuteSaveStatus] Invoke complete");
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:ExecuteSaveStatus] EXEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:ExecuteSaveStatus] oResult=" + oResult);

			return oResult;
		}

		/// <summary>
		/// Execute Save From Session
		/// </summary>
		/// <param name="oRequestPayload"></param>
		/// <returns></returns>
		protected async Task<ExecuteResult<SaveFromSessionResponsePayload>> ExecuteSaveFromSession(QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession.SaveFromSessionRequestPayload oRequestPayload)
		{
			// Same pattern as ExecuteSaveStatus. Callers pass the deserialized assignment request
			// straight in as the request payload.
			ExecuteResult<SaveFromSessionResponsePayload> oResult = new ExecuteResult<SaveFromSessionResponsePayload>();

			try
			{
				Logger.Trace("[PatrolModel:ExecuteSaveFromSession]");

				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod
				<SaveFromSessionRequest, SaveFromSessionRequestPayload, SaveFromSessionResponse, SaveFromSessionResponsePayload, SaveFromSessionService, SaveFromSessionResponsePayload>(
					oRequestPayload,
					oResult,
					async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[PatrolModel:ExecuteSaveFromSession:Success] Success");
						Logger.Trace("[PatrolModel:ExecuteSaveFromSession:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));
						oExecuteResult.Success = true;
					}
				);

				Logger.Trace("[PatrolModel:ExecuteSaveFromSession] Invoke complete");
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:ExecuteSaveFromSession] EXEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:ExecuteSaveFromSession] oResult=" + oResult);

			return oResult;
		}

		/// <summary>
		/// Execute Get Patrol By ID
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <returns></returns>
		protected async Task<ExecuteResult<GetByIDResponsePayload>> ExecuteGetPatrolByID(long lPatrolJobID)
		{
			Logger.Trace("[PatrolModel:ExecuteGetPatrolByID:2]");

			var oRequestPayload = new GetByIDRequestPayload();
			// Wraps a bare job ID in a GetByID request; the enqueued assigned and updated messages
			// already supply their own payloads.
			oRequestPayload.ID = lPatrolJobID;

			return await ExecuteGetPatrolByID(oRequestPayload);
		}

		/// <summary>
		/// Execute Get Patrol By ID
		/// </summary>
		/// <param name="oRequestPayload"></param>
		/// <returns></returns>
		protected async Task<ExecuteResult<GetByIDResponsePayload>> ExecuteGetPatrolByID(GetByIDRequestPayload oRequestPayload)
		{
			ExecuteResult<GetByIDResponsePayload> oResult = new ExecuteResult<GetByIDResponsePayload>();

			try
			{
				Logger.Trace("[PatrolModel:ExecuteGetPatrolByID]");

				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				// Same invoke pattern: Success is true only when the callback runs, and callers
				// then read Result.PatrolJobs from the returned object.
				oResult = await oServiceInvoker.InvokeWebServiceMethod
				<GetByIDRequest, GetByIDRequestPayload, GetByIDResponse, GetByIDResponsePayload, GetByIDService, GetByIDResponsePayload>(
					oRequestPayload,
					oResult,
					async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[PatrolModel:ExecuteGetPatrolByID:Success] Success");
						Logger.Trace("[PatrolModel:ExecuteGetPatrolByID:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));
						oExecuteResult.Success = true;
					}
					);

				Logger.Trace("[PatrolModel:ExecuteGetPatrolByID] Invoke complete");
			}
			catch (Exception e)
			{
				Logger.Trace("[PatrolModel:ExecuteGetPatrolByID] EXEPTION E=" + e);
			}

			Logger.Trace("[PatrolModel:ExecuteGetPatrolByID] oResult=" + oResult);

			return oResult;
		}

		/// <summary>
		/// Should Alert
		/// </summary>
		/// <param name="lPatrolJobID"></param>
		/// <param name="bUpdateIfShouldAlert"></param>
		/// <param name="tsInterval">Optional. Defaults to 30 seconds</param>
		/// <returns></returns>
		protected async Task<bool> ShouldAlert(long lPatrolJobID, bool bUpdateIfShouldAlert, TimeSpan? tsInterval = null)
		{
			bool bShouldAlert = false;

			if (tsInterval == null)
			{
				// The default window is 30 seconds; callers in this class pass none.
				tsInterval = TimeSpan.FromSeconds(30);
			}

			Logger.Trace("[PatrolModel:ShouldAlert] bUpdateIfShouldAlert=" + bUpdateIfShouldAlert);
			Logger.Trace("[PatrolModel:ShouldAlert] tsInterval.Value.TotalSeconds=" + tsInterval.Value.TotalSeconds);

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				// A missing row gives false, so no alert passes this check for jobs that are not
				// stored locally.
				var oPatrol = await oPatrolDataModel.QueryByPatrolID(lPatrolJobID);
				if(oPatrol != null)
				{
					// A LastAlertDateTime of DateTime.MinValue, as set by PatrolConverter, makes
					// this span very large, so a newly inserted patrol alerts right away.
					TimeSpan tsSinceLastAlert = DateTime.Now - oPatrol.LastAlertDateTime;

					Logger.Trace("[PatrolModel:ShouldAlert] tsSinceLastAlert.TotalSeconds=" + tsSinceLastAlert.TotalSeconds);

					// Strictly greater than the window. Example: a last alert 20 s ago gives
					// false, exactly 30 s gives false, and 45 s gives true.
					bShouldAlert = TimeSpan.Compare(tsSinceLastAlert, tsInterval.Value) > 0;

					// When asked, the timestamp is stamped in the same call. The update's result
					// is only logged and does not change the returned value.
					if (bShouldAlert & bUpdateIfShouldAlert)
					{
						Logger.Trace("[PatrolModel:ShouldAlert] Update LastAlertDateTime");
						bool bSuccess = await oPatrolDataModel.UpdateLastAlertDateTime(lPatrolJobID);
						Logger.Trace("[PatrolModel:ShouldAlert] bSuccess=" + bSuccess);
					}
				}
			}

			Logger.Trace("[PatrolModel:ShouldAlert] bShouldAlert=" + bShouldAlert);

			return bShouldAlert;
		}

		/// <summary>
		/// Session Closed
		/// </summary>
		/// <returns></returns>
		public async Task<bool> SessionClosed()
		{
			bool bSuccess = false;

			Logger.Trace("[PatrolModel:SessionClosed]");

			PatrolDataModel oPatrolDataModel = TinyIoCContainer.Current.Resolve<PatrolDataModel>();
			if (oPatrolDataModel != null)
			{
				// Closing the session destroys the whole patrol store through the data model. The
				// selection configuration keys are not touched here.
				bSuccess = await oPatrolDataModel.Destroy();
			}

			Logger.Trace("[PatrolModel:SessionClosed] bSuccess=" + bSuccess);

			return bSuccess;
		}

		/// <summary>
		/// Set The Geofence
		/// </summary>
		/// <returns></returns>
		protected async Task<bool> SetGeofence()
		{
			bool bSuccess = false;

			Logger.Trace("[PatrolModel:SetGeofence]");

			// Builds the geofence from the selected patrol with the value 804.67. GetPatrol can
			// return null, for example after a clear, and PatrolGeofence's IsValid decides whether
			// the result is used.
			var oPatrolGeofence = new PatrolGeofence(await GetPatrol(), 804.67);

			if ( !oPatrolGeofence.IsValid )
			{
				Logger.Trace("[PatrolModel:SetGeofence] Invalid Geofence. Set to NULL.");
				// An invalid geofence is replaced by null, and null is what the geolocation model
				// receives.
				oPatrolGeofence = null;
			}

			var oGeolocationBackgroundHandler = TinyIoCContainer.Current.Resolve<GeolocationBackgroundModel>();

			if (oGeolocationBackgroundHandler != null)
			{
				Logger.Trace("[PatrolModel:SetGeofence] SET GEOFENCE <<<<<<<< <<<<<<<< <<<<<<<< <<<<<<<< <<<<<<<<");

				await oGeolocationBackgroundHandler.SetGeofence(oPatrolGeofence);

				// True only means the geolocation model was found and called, not that a geofence
				// is active. The callers in this class ignore this value.
				bSuccess = true;
			}

			Logger.Trace("[PatrolModel:SetGeofence] bSuccess=" + bSuccess);
			return bSuccess;

		}

		/// <summary>
		/// For Debug from UI - Not Implemented in this Model, see RouteModel
		/// </summary>
		/// <returns></returns>
		public async Task<bool> DumpAll()
		{
			// Returns true without doing any work.
			return true;
		}

	}
}
