using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.UI.Alert;
using BririDex.Shared.Core.Utilities;
using Newtonsoft.Json;
using TinyIoC;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using QuameFen.Shared.Core.Database.PrivateProperty.Violations;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages;
using QuameFen.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.ListDeviceConfigBySessionAndLot;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus;

using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations
{
	/// <summary>
	/// This model will provide access to validating and processing Violations
	/// </summary>
	public class ViolationModel : RangerModel, IOutboxSender
	{
		// CONSTANTS //
		public const long INVALID_ID = -1;


		private readonly TimeSpan CheckForIsDeletedInterval = TimeSpan.FromMinutes(30);
		private readonly TimeSpan DeleteIsDeletedInterval = TimeSpan.FromHours(1);

		protected static ViolationRecentUpdatesList m_oRecentUpdated = new ViolationRecentUpdatesList();



		/// <summary>
		/// [CONSTRUCTOR]
		/// </summary>
		public ViolationModel (
			)
		{
			// INITIALIZE //

			//NOP
		} //End of constructor ViolationModel



		/// <summary>
		/// Set the indicated violation that is currently selected on this device.
		/// </summary>
		/// <param name="oViolation"></param>
		/// <returns></returns>
		public async Task<bool> SetSelectedViolation(Violation oViolation)
		{
			// LOCALS //
			bool
				bSuccess = false;


			// PROCESS //
			if (oViolation != null)
			{
				Logger.Trace("[ViolationModel:SetSelectedViolation:2] oViolation=" + oViolation.ToString());
				// Update the configurations so the rest of the app knows we have a violation selected
				bSuccess = await SetSelectedViolation(oViolation.ViolationID, oViolation.OfflineID);

				// Notify subscribers that a violation was selected
				ViolationEventMessage oMessage = new ViolationEventMessage
					{
						ViolationEvent = ViolationEvent.Selected,
						ViolationID = oViolation.ViolationID,
						OfflineID = oViolation.OfflineID
					};

				#pragma warning disable 4014
				oMessage.PublishAsync();
				#pragma warning restore 4014
			}

			// Finished
			return bSuccess;
		} //End of method SetSelectedViolation



		/// <summary>
		/// Set the indicated violation that is currently selected on this device.
		/// </summary>
		/// <param name="lViolationID"></param>
		/// <returns></returns>
		protected async Task<bool> SetSelectedViolation(long lViolationID, string sOfflineID)
		{
			// LOCALS //
			bool
				bSuccess = false;


			// PROCESS //
			Logger.Trace("[ViolationModel:SetSelectedViolation] lViolationID=" + lViolationID.ToString());
			bSuccess = await SetConfigurationValue("PPViolationID", lViolationID);
			if (bSuccess)
			{
				bSuccess = await SetConfigurationValue("PPOfflineID", sOfflineID);
			} //End of if

			Logger.Trace("[ViolationModel:SetSelectedViolation] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		} //End of method SetSelectedViolation



		/// <summary>
		/// Clear the violation that is currently selected on this device.
		/// </summary>
		public async Task<bool> ClearSelectedViolation()
		{
			// LOCALS //
			bool
				bSuccess = false;


			// PROCESS //
			bSuccess = await SetConfigurationValue("PPViolationID", INVALID_ID);
			if (bSuccess)
			{
				bSuccess = await SetConfigurationValue("PPOfflineID", "");
			} //End of if

			Logger.Trace("[ViolationModel:ClearSelectedViolation] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		} //End of method ClearSelectedViolation



		/// <summary>
		/// Update the Violation selected as currently used on the device with the model provided, as long as it matches
		/// what the device is currently using.
		/// </summary>
		/// <param name="oViolation"></param>
		/// <returns></returns>
		protected async Task<bool> UpdateSelectedViolation(Violation oViolation)
		{
			// LOCALS //
			bool
				bUpdated = false;


			// PROCESS //
			Logger.Trace("[ViolationModel:UpdateSelectedViolation]");
			if (oViolation != null)
			{
					// Is the offline id currently selected the same as what our historical offline Id was?
					//	We check this because to switch from offline to online, you need to update the ID with the online value but we also
					//	need to update the same ID on the remote host since we cannot match the offline ID on the server...because it has not been created on the server
					//	yet.
					if (oViolation.HistoricalOfflineID != null)
					{
						string sOfflineID = await GetConfigurationValue<string>("PPOfflineID");
						if (sOfflineID == oViolation.HistoricalOfflineID)
						{
							Logger.Trace("[ViolationModel:UpdateSelectedViolation] Match! Reset the selected violation");
							await SetSelectedViolation(oViolation);
							bUpdated = true;
						} //End of if ( is the one selected )
					} //End of if ( historical ids are available )

			} //End of if ( the violation is not null )

			// Finished
			Logger.Trace("[ViolationModel:UpdateSelectedViolation] bUpdated=" + bUpdated.ToString());
			return bUpdated;
		} //End of method UpdateSelectedViolation



		/// <summary>
		/// Return a boolean indicating if the current driver is different that what the Violation was assigned to.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> IsViolationAssignedToDifferentDriver()
		{
			// PROCESS //
			Violation oViolation = await GetViolation();
			return await IsViolationAssignedToDifferentDriver(oViolation);
		} //End of method IsViolationAssignedToDifferentDriver



		/// <summary>
		/// Return a boolean indicating if the current driver is different that what the Violation was assigned to.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> IsViolationAssignedToDifferentDriver(Violation oViolation)
		{
			// LOCALS //
			bool
				bAssignedToDifferentDriver = false;
			string
				sDriverNumber = "",
				sTruckNumber = "",
				sAssignedDriverNumber = "",
				sAssignedTruckNumber = "";


			// PROCESS //
			Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver]");
			if ( oViolation != null )
			{
				// Access our current driver id and truck number
				sDriverNumber = StringUtilities.ForceString(await GetConfigurationValue<string>("DriverNumber"));
				sTruckNumber = StringUtilities.ForceString(await GetConfigurationValue<string>("TruckNumber"));
				Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver] sDriverNumber=" + StringUtilities.ForceString(sDriverNumber, "NULL"));
				Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver] sTruckNumber=" + StringUtilities.ForceString(sTruckNumber, "NULL"));

				// Access what this violation is assigned to
				sAssignedDriverNumber = StringUtilities.ForceString(oViolation.TowJobAssignedDriverNumber);
				sAssignedTruckNumber = StringUtilities.ForceString(oViolation.TowJobAssignedTruckNumber);
				Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver] sAssignedDriverNumber=" + sAssignedDriverNumber);
				Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver] sAssignedTruckNumber=" + sAssignedTruckNumber);

				// Is the driver and truck both not empty and different?
				if ( sDriverNumber.Length > 0
				&    sTruckNumber.Length > 0
				&    sAssignedDriverNumber.Length > 0
				&    sAssignedTruckNumber.Length > 0
				&&   !sDriverNumber.Equals(sAssignedDriverNumber)
				&&   !sTruckNumber.Equals(sAssignedTruckNumber) )
				{
					bAssignedToDifferentDriver = true;
				} //End of if ( the assignments are both not blank and different )
			} //End of if ( oViolation != null )

			// Finished
			Logger.Trace("[ViolationModel:IsViolationAssignedToDifferentDriver] bAssignedToDifferentDriver=" + bAssignedToDifferentDriver.ToString());
			return bAssignedToDifferentDriver;
		} //End of method IsViolationAssignedToDifferentDriver



		/// <summary>
		/// Create a Violation using passed values along with some current session values like Patrol Number
		/// </summary>
		public async Task<ExecuteResult> CreateViolation(
				string sVehicleYear,
				string sVehicleColor,
				string sVehicleMake,
				string sVehicleModel,
				string sLicensePlate,
				string sLicenceState,
				string sVIN,
				long lViolationTypeID,
				string sViolationTypeDescription,
				string sSpace,
				bool bIsTowNow,
				string sDriverNotes
			)
		{
			// LOCALS //
			ExecuteResult
				oResult = new ExecuteResult();
			ViolationDataModel
				oViolationDataModel = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:CreateViolation]");
			try
			{
				oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if (oViolationDataModel != null)
				{
					// Create and insert a new offline violation
					Violation oOfflineViolation = await CreateOfflineViolation(sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sLicensePlate, sLicenceState, sVIN,
						lViolationTypeID, sViolationTypeDescription, sSpace, bIsTowNow, sDriverNotes);
					Logger.Trace("[ViolationModel:CreateViolation] Insert the Offline Violation");
					bool bInserted = await oViolationDataModel.InsertOfflineViolation(oOfflineViolation);
					Logger.Trace("[ViolationModel:CreateViolation] bInserted=" + bInserted.ToString());
					if (bInserted)
					{
						// Add a Create Violation message to the outbox
						ViolationCreatedOutboxMessage oRequestPayload = new ViolationCreatedOutboxMessage
						{
							companyID = oOfflineViolation.CompanyID,
							companyLotID = oOfflineViolation.CompanyLotID,
							patrolJobID = oOfflineViolation.PatrolJobID,
							sessionID = await GetConfigurationValue<long>("SessionID"),
							violationID = null,
							vehicleID = null,
							clientToken = oOfflineViolation.OfflineID,
							username = "",//Server determines the user
							space = sSpace ?? "",
							isTowNow = bIsTowNow,
							driverNotes = sDriverNotes ?? "",

							// Vehicle information
							vehicleYear	= oOfflineViolation.VehicleYear,
							vehicleColor = oOfflineViolation.VehicleColor,
							vehicleMake = oOfflineViolation.VehicleMake,
							vehicleModel = oOfflineViolation.VehicleModel,
							license = oOfflineViolation.License,
							licenseState = oOfflineViolation.LicenseState,
							vin = oOfflineViolation.Vin,

							// Violation Information
							violationTypeID = oOfflineViolation.ViolationTypeID,

							// Local device/ativity date and time
							statusTime = oOfflineViolation.CreatedDate	//Use the created date.
						};

						var oContext = new ViolationOutboxContext { ViolationID=0L };
						OutboxBackgroundModel oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

						if (oModel != null)
						{
							oModel.Add(oRequestPayload, oContext);
							oResult.Success = true;
						}	// End of if

					} //End of if
					else
					{
						oResult.ErrorMessage = "Could not save Violation.  Please try again";
					}
				} // End of if ( we have a valid violation model )
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:CreateViolation] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				// Finished
				Logger.Trace("[ViolationModel:CreateViolation] oResult=" + oResult?.ToString());
			} // End of finally

			// Finished
			return oResult;
		} //End of method CreateViolation



		public async Task<bool> UpdateViolationStatus(Violation oViolation, string sNewStatus, string sDriverNotes)
		{
			// LOCALS //
			bool
				bSuccess = false;
			DateTime
				dStatusTime = DateTime.Now;
			ViolationDataModel
				oViolationDataModel = null;


			// PROCESS //
			if (oViolation != null)
			{
				oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if (oViolationDataModel != null)
				{
					// Update the Violation record to have the new status
					bSuccess = await oViolationDataModel.UpdateViolationStatus(oViolation, sNewStatus, dStatusTime, sDriverNotes);

					if (bSuccess)
					{
						// Add a Violation status update to the outbox.
						ViolationStatusUpdateOutboxMessage oRequestPayload = new ViolationStatusUpdateOutboxMessage
						{
							sessionID = await GetConfigurationValue<long>("SessionID"),
							violationID = oViolation.ViolationID,
							status = sNewStatus,
							statusTime = dStatusTime,
							driverNotes = sDriverNotes
						};

						var oContext = new ViolationOutboxContext { ViolationID=oViolation.ViolationID };
						OutboxBackgroundModel oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

						if (oModel != null)
						{
							bSuccess = oModel.Add(oRequestPayload, oContext);
						}
					} // End of if
				} // End of if
			}	// End of if (oViolation != null)

			// Finished
			Logger.Trace("[ViolationModel:UpdateViolationStatus] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}	// End of method UpdateViolationStatus



		public async Task<bool> IsTowJobStatusUpdatable(Violation oViolation)
		{
			// LOCALS //
			bool
				bUpdatable = false;


			// PROCESS //
			int iCredentialsType = await GetConfigurationValue<int>("SessionCredentialsType");
			if ( iCredentialsType == Convert.ToInt32(Session.SessionCredentialsType.Driver) && oViolation != null && oViolation.IsTowable() )
			{
				bUpdatable = true;
			} //End of if

			// Finished
			Logger.Trace("[ViolationModel:IsTowJobStatusUpdatable] bUpdatable=" + bUpdatable.ToString());
			return bUpdatable;
		} //End of method IsTowJobStatusUpdatable



		public async Task<bool> UpdateTowJobStatus(Violation oViolation, long lStatusID, string sDroppedFee, long? lLotID, string sTicketNumber, string sDriverNotes)
		{
			// LOCALS //
			bool
				bSuccess = false;
			DateTime
				dStatusTime = DateTime.Now;
			ViolationDataModel
				oViolationDataModel = null;


			// PROCESS //
			if (oViolation != null)
			{
				oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if (oViolationDataModel != null)
				{
					// Update the Violation record to have the new tow job status
					bSuccess = await oViolationDataModel.UpdateViolationTowJobStatus(oViolation, lStatusID, dStatusTime, sDroppedFee, lLotID, sTicketNumber, sDriverNotes);

					if (bSuccess)
					{
						// Add a Violation status update to the outbox.
						ViolationTowJobStatusUpdateOutboxMessage oRequestPayload = new ViolationTowJobStatusUpdateOutboxMessage
						{
							sessionID = await GetConfigurationValue<long>("SessionID"),
							violationID = oViolation.ViolationID,
							towJobStatusID = lStatusID,
							towJobStatusTime = dStatusTime,
							towJobDroppedFee = lStatusID == 1005L ? sDroppedFee : null,	// Is it 'dropped'
							towJobLotID = lStatusID == 1018L ? lLotID : null,			// Is it 'rejected', include the lotID
							towJobTicketNumber = lStatusID == 1006L ? sTicketNumber : null,	// Is it 'impounded', include the ticket number
							DriverNotes = sDriverNotes
						};

						var oContext = new ViolationOutboxContext { ViolationID=oViolation.ViolationID };
						OutboxBackgroundModel oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

						if (oModel != null)
						{
							bSuccess = oModel.Add(oRequestPayload, oContext);
						}
					} // End of if
				} // End of if
			}	// End of if (oViolation != null)

			// Finished
			Logger.Trace("[ViolationModel:UpdateTowJobStatus] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}	// End of method UpdateTowJobStatus



		public async Task<ExecuteResult> UpdateViolationDetail(Violation oViolation, string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sVIN, string sLicensePlate, string sLicenseState, string sCaseNumber, string sSpaceLandmark)
		{
			// LOCALS //
			ExecuteResult
				oResult = new ExecuteResult();


			// PROCESS //
			if (oViolation != null)
			{
				ViolationDataModel oDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if (oDataModel != null)
				{
					// Update the Violation record to have the new detail
					if (await oDataModel.UpdateViolationDetail(oViolation, sVehicleYear, sVehicleColor, sVehicleMake, sVehicleModel, sVIN, sLicensePlate, sLicenseState, sCaseNumber, sSpaceLandmark))
					{
						// Add a Violation detail update to the outbox.
						ViolationDetailUpdateOutboxMessage oRequestPayload = new ViolationDetailUpdateOutboxMessage
						{
							violationID = oViolation.ViolationID,
							vehicleYear = sVehicleYear,
							vehicleColor = sVehicleColor,
							vehicleMake = sVehicleMake,
							vehicleModel = sVehicleModel,
							vin = sVIN,
							license = sLicensePlate,
							licenseState = sLicenseState,
							caseNumber = sCaseNumber,
							space = sSpaceLandmark,
							isTowNow = oViolation.IsTowNow,
							driverNotes = oViolation.DriverNotes
						};

						var oContext = new ViolationOutboxContext { ViolationID=oViolation.ViolationID };
						OutboxBackgroundModel oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

						if (oModel != null)
						{
							oResult.Success = oModel.Add(oRequestPayload, oContext);
						} // End of if
					} // End of if
				} // End of if
			}	// End of if (oViolation != null)

			// Finished
			Logger.Trace("[ViolationModel:SaveDocumentReference] oResult=" + oResult?.ToString());
			return oResult;
		}	// End of method UpdateViolationDetail



		public async Task<bool> SaveDocumentReference(string sSource, string sPath, long lViolationID, long lSessionID, string sDescription, string sLabel)
		{
			// LOCALS //
			bool
				bSuccess = false;


			// PROCESS //
			if (sSource != null && sPath != null)
			{
				ViolationSaveDocumentReferenceOutboxMessage
					oRequestPayload = new ViolationSaveDocumentReferenceOutboxMessage
					{
						description = StringUtilities.ForceString(sDescription),
						label = StringUtilities.ForceString(sLabel),
						location = 1L,
						path = StringUtilities.ForceString(sPath),
						sessionID = lSessionID,
						violationID = lViolationID
					};
				var
					oContext = new ViolationOutboxContext { ViolationID=lViolationID };
				OutboxBackgroundModel
					oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

				if (oModel != null)
				{
					bSuccess = oModel.Add(oRequestPayload, oContext);
				} // End of if
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:SaveDocumentReference] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}	// End of method SaveDocumentReference



		/// <summary>
		/// After we respond to a violation on the selected patrol, the LastApprovalNoticeTime is updated on the
		/// server and we need to update our device to prevent it from being updated by the server.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> UpdateLastApprovedSignatureDateTime()
		{
			// PROCESS //
			Violation oViolation = await GetViolation();
			return await UpdateLastApprovedSignatureDateTime(oViolation);
		} //End of method UpdateLastApprovedSignatureDateTime



		/// <summary>
		/// After we respond to a violation, the LastApprovalNoticeTime is updated on the
		/// server and we need to update our device to prevent it from being updated by the server.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> UpdateLastApprovedSignatureDateTime(Violation oViolation)
		{
			// LOCALS //
			bool
				bSuccess = false;


			// PROCESS //
			if ( oViolation != null )
			{
				ViolationDataModel oDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if ( oDataModel != null )
				{
					bSuccess = await oDataModel.UpdateLastApprovedSignatureDateTime(oViolation.ViolationID);
				} // End of if
			} // End of if

			// Finished
			return bSuccess;
		} //End of method UpdateLastApprovedSignatureDateTime



		/// <summary>
		/// Enqueue this violation as just being updated.  This allows us to track the last time a violation we know
		/// is recently updated so we can avoid the roundtrip update when we access the violation.
		/// </summary>
		/// <returns></returns>
		public async Task<bool> EnqueueViolationUpdated(long lViolationID)
		{
			// LOCALS //
			bool
				bHandled = false;


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:EnqueueViolationUpdated] lViolationID=" + lViolationID.ToString());

				// Record that we know this is freshly updated directly
				m_oRecentUpdated.RecentlyUpdated(lViolationID);
				Logger.Trace("[ViolationModel:EnqueueViolationUpdated] Added to Recent List");

				// Trigger a violation update for the current selected violation.  This will refresh our model
				//	because we are out of sync with this refreshed entry.
				ViolationDataModel oDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
				if ( oDataModel != null )
				{
					Logger.Trace("[ViolationModel:EnqueueViolationUpdated] Request the Violation");
					ViolationUpdatedOutboxMessage oRequestPayload = new ViolationUpdatedOutboxMessage
					{
						ID = lViolationID
					};

					var oContext = new ViolationOutboxContext { ViolationID=lViolationID };
					OutboxBackgroundModel oModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

					if (oModel != null)
					{
						oModel.Add(oRequestPayload, oContext);
						bHandled = true;
					} // End of if
				} //End of if
			} // End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:EnqueueViolationUpdated] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				// Finished
				Logger.Trace("[ViolationModel:EnqueueViolationUpdated] bHandled=" + bHandled.ToString());
			} //End of finally

			// Finished
			return bHandled;
		} //End of method EnqueueViolationUpdated



		protected string GenerateOfflineID()
		{
			// LOCALS //
			string
				sID = "-=ID=-";


			// PROCESS //
			sID = "G" + Guid.NewGuid().ToString("N");

			// Return us to the caller
			return sID;
		} // End of method GenerateOfflineID



		protected async Task<Violation> CreateOfflineViolation(string sVehicleYear, string sVehicleColor, string sVehicleMake, string sVehicleModel, string sLicensePlate, string sLicenceState, string sVIN,
			long lViolationTypeID, string sViolationTypeDescription, string sSpace, bool bIsTowNow, string sDriverNotes)
		{
			// LOCALS //
			Violation
				oViolation = new Violation();
			DateTime
				dNow = DateTime.Now;

			oViolation.CompanyID = await GetConfigurationValue<long>("CompanyID");
			oViolation.CompanyLotID = await GetConfigurationValue<long>("PPCompanyLotID");
			oViolation.PatrolJobID = await GetConfigurationValue<long>("PPPatrolJobID");
			oViolation.CreatedDate = dNow;
			oViolation.Status = "NEW";
			oViolation.StatusTime = dNow;
			oViolation.ViolationID = 0L;
			oViolation.OfflineID = GenerateOfflineID();
			oViolation.HistoricalOfflineID = "";
			oViolation.VehicleYear = sVehicleYear;
			oViolation.VehicleColor = sVehicleColor;
			oViolation.VehicleMake = sVehicleMake;
			oViolation.VehicleModel = sVehicleModel;
			oViolation.VehicleDescription = oViolation.GenerateVehicleDescription();
			oViolation.License = sLicensePlate;
			oViolation.LicenseState = sLicenceState;
			oViolation.Vin = sVIN;
			oViolation.ViolationTypeID = lViolationTypeID;
			oViolation.ViolationDescription = sViolationTypeDescription;
			oViolation.Space = sSpace;
			oViolation.IsTowNow = bIsTowNow;
			oViolation.DriverNotes = sDriverNotes;

			// Finished
			Logger.Trace("[ViolationModel:CreateOfflineViolation] oViolation=" + oViolation?.ToString());
			return oViolation;
		} //End of method CreateOfflineViolation



		/// <summary>
		/// Modify the files captured offline to remove the offline tag from the filename on Dropbox and in the
		/// database and replace it with the violation id.
		/// </summary>
		/// <returns></returns>
		public async Task<int> RenameFilesForOfflineViolation(Violation oViolation)
		{
			// LOCALS //
			int
				iRenamedCount = 0;


			// PROCESS //
			Logger.Trace("[ViolationModel:RenameFilesForOfflineViolation]");
			if ( oViolation != null && oViolation.ViolationID != 0 )
			{
				// Rename any files on dropbox that need it
				DropboxBackgroundModel oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
				if ( oDropboxBackgroundModel != null )
				{
					Logger.Trace("[ViolationModel:RenameFilesForOfflineViolation] Rename Dropbox Files");
					iRenamedCount = oDropboxBackgroundModel.RenameFilesForOfflineViolation(oViolation.HistoricalOfflineID,
						oViolation.ViolationID);
				} // End of if
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:RenameFilesForOfflineViolation] iRenamedCount=" + iRenamedCount.ToString());
			return iRenamedCount;
		} // End of method RenameFilesForOfflineViolation



		public async Task RecoverFilesForOfflineViolation()
		{
			// LOCALS //
			Violation
				oViolation = await GetViolation();


			// PROCESS //
			await RecoverFilesForOfflineViolation(oViolation);
		} // End of method RecoverFilesForOfflineViolation



		public async Task RecoverFilesForOfflineViolation(Violation oViolation)
		{
			// LOCALS //
			int
				iRenameCount = 0;


			// PROCESS //
			Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation]");
			if ( oViolation != null )
			{
				iRenameCount = await RenameFilesForOfflineViolation(oViolation);
				Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation] iRenameCount=" + iRenameCount.ToString());
				if ( iRenameCount > 0 )
				{
					DropboxBackgroundModel oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<DropboxBackgroundModel>();
					if ( oDropboxBackgroundModel != null )
					{
						Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation] Tickle");
						oDropboxBackgroundModel.TickleUploader();

						Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation] Full Refresh");
						await oDropboxBackgroundModel.RefreshThumbnailUrls();
					} // End of if
				}
			}
			else
			{
				Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation] No Violation");
			} // End of else

			// Finished
			Logger.Trace("[ViolationModel:RecoverFilesForOfflineViolation] Complete");
		} // End of method RecoverFilesForOfflineViolation



		public async Task<ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload>> ExecuteListDeviceConfigBySessionAndLot(long lCompanyLotID)
		{
			// LOCALS //
			ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload>
				oResult = new ExecuteResult<ListDeviceConfigBySessionAndLotResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot]");
				ListDeviceConfigBySessionAndLotRequestPayload
					oRequestPayload = new ListDeviceConfigBySessionAndLotRequestPayload();
					oRequestPayload.companyLotID = lCompanyLotID;
					oRequestPayload.SessionID = await GetConfigurationValue<long>("SessionID");

				QuameFen.Shared.Core.WebServices.Common.ServiceInvoker
					oServiceInvoker = new QuameFen.Shared.Core.WebServices.Common.ServiceInvoker();

				oResult = await oServiceInvoker.InvokeWebServiceMethod<ListDeviceConfigBySessionAndLotRequest, ListDeviceConfigBySessionAndLotRequestPayload, ListDeviceConfigBySessionAndLotResponse, ListDeviceConfigBySessionAndLotResponsePayload, ListDeviceConfigBySessionAndLotService, ListDeviceConfigBySessionAndLotResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] Success");
						Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

						// Insert the violation types
						List<ViolationType> oViolationTypes = new List<ViolationType>();
						foreach ( ViolationTypeDataObject oViolationType in oResponsePayload.ViolationTypes )
						{
							oViolationTypes.Add(ViolationTypeConverter(oViolationType, lCompanyLotID));
						} // End of foreach
						Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] oViolationTypes=" + (oViolationTypes != null ? string.Concat(oViolationTypes.Select(o => o.ToString())) : "NULL!!!"));
						ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
						if ( oViolationDataModel != null )
						{
							oExecuteResult.Success = await oViolationDataModel.InsertViolationTypes(lCompanyLotID, oViolationTypes);
						} // End of if

						// Insert the violations.
						List<Violation>
							oViolations = new List<Violation>();
						if ( oResponsePayload.Violations != null )
						{
							foreach ( ViolationDataObject oViolationDataObject in oResponsePayload.Violations )
							{
								oViolations.Add(ViolationConverter(oViolationDataObject));
							} // End of foreach
						} // End of if ( response violations is not null )
						if ( oResponsePayload.Opportunities != null )
						{
							foreach ( ViolationDataObject oViolationDataObject in oResponsePayload.Opportunities )
							{
								oViolations.Add(ViolationConverter(oViolationDataObject));
							} // End of foreach
						} // End of if ( response opportunities is not null )
						Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] oViolations=" + (oViolations != null ? string.Concat(oViolations.Select(o => o.ToString())) : "NULL!!!"));

						if ( oViolationDataModel != null )
						{
							oExecuteResult.Success = await oViolationDataModel.InsertViolations(lCompanyLotID, oViolations);
						} // End of if

						// Recover any files captured for violations while they were offline
						QuameFen.Shared.Core.Models.Dropbox.DropboxBackgroundModel oDropboxBackgroundModel = TinyIoCContainer.Current.Resolve<QuameFen.Shared.Core.Models.Dropbox.DropboxBackgroundModel>();
						if ( oDropboxBackgroundModel != null )
						{
							Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] Recover Dropbox Files");
							int
								iTotalViolations = 0,
								iTotalRenamed = 0;
							foreach ( QuameFen.Shared.Core.Database.PrivateProperty.Violations.Violation oViolation in oViolations )
							{
								if ( oViolation != null )
								{
									iTotalRenamed += oDropboxBackgroundModel.RenameFilesForOfflineViolation(oViolation.HistoricalOfflineID, oViolation.ViolationID);
									iTotalViolations++;
								} // End of if
							} // End of foreach
							Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] iTotalViolations=" + iTotalViolations.ToString());
							Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] iTotalRenamed=" + iTotalRenamed.ToString());
						} // End of if

						Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot:Success] oExecuteResult.Success=" + oExecuteResult.Success.ToString());


					}
				);
				Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] EXEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteListDeviceConfigBySessionAndLot] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteListDeviceConfigBySessionAndLot



		protected async Task<ExecuteResult<SaveResponsePayload>> ExecuteSave(SaveRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<SaveResponsePayload>
				oResult = new ExecuteResult<SaveResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteSave]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveRequest, SaveRequestPayload, SaveResponse, SaveResponsePayload, SaveService, SaveResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteSave:Success] Success");
						Logger.Trace("[ViolationModel:ExecuteSave:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

						oExecuteResult.Success = true;
					}
				);
				Logger.Trace("[ViolationModel:ExecuteSave] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteSave] EXEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteSave] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteSave



		protected async Task<ExecuteResult<SaveStatusResponsePayload>> ExecuteSaveStatus(SaveStatusRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<SaveStatusResponsePayload>
				oResult = new ExecuteResult<SaveStatusResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteSaveStatus]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveStatusRequest, SaveStatusRequestPayload, SaveStatusResponse, SaveStatusResponsePayload, SaveStatusService, SaveStatusResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteSaveStatus:Success] Success");
						Logger.Trace("[ViolationModel:ExecuteSaveStatus:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

						oExecuteResult.Success = true;
					}
				);
				Logger.Trace("[ViolationModel:ExecuteSaveStatus] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteSaveStatus] EXEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteSaveStatus] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteSaveStatus



		protected async Task<ExecuteResult<GetViolationByIDResponsePayload>> ExecuteGetViolationByID(GetViolationByIDRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<GetViolationByIDResponsePayload>
				oResult = new ExecuteResult<GetViolationByIDResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteGetViolationByID]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<GetViolationByIDRequest, GetViolationByIDRequestPayload, GetViolationByIDResponse, GetViolationByIDResponsePayload, GetViolationByIDService, GetViolationByIDResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteGetViolationByID:Success] Success");
						Logger.Trace("[ViolationModel:ExecuteGetViolationByID:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

						oExecuteResult.Success = true;
					}
				);
				Logger.Trace("[ViolationModel:ExecuteGetViolationByID] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteGetViolationByID] EXEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteGetViolationByID] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteGetViolationByID

		protected async Task<ExecuteResult<HandleTowJobStatusResponsePayload>> ExecuteHandleTowJobStatus(HandleTowJobStatusRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<HandleTowJobStatusResponsePayload>
				oResult = new ExecuteResult<HandleTowJobStatusResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteHandleTowJobStatus]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<HandleTowJobStatusRequest, HandleTowJobStatusRequestPayload, HandleTowJobStatusResponse, HandleTowJobStatusResponsePayload, HandleTowJobStatusService, HandleTowJobStatusResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteHandleTowJobStatus:Success] Success");

						oExecuteResult.Success = true;
					}
				);
				Logger.Trace("[ViolationModel:ExecuteHandleTowJobStatus] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteHandleTowJobStatus] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteHandleTowJobStatus] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteHandleTowJobStatus



		protected async Task<ExecuteResult<UpdateResponsePayload>> ExecuteUpdate(UpdateRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<UpdateResponsePayload>
				oResult = new ExecuteResult<UpdateResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteUpdate]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				ExecuteResult<UpdateResponsePayload>
					oInvokeResult = await oServiceInvoker.InvokeWebServiceMethod<UpdateRequest, UpdateRequestPayload, UpdateResponse, UpdateResponsePayload, UpdateService, UpdateResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteUpdate:Success] Success");

						oResult.Success = true;
					}
				);

				// Make the result available after the callback because of the asynchronous execution
				oResult = oInvokeResult;

				Logger.Trace("[ViolationModel:ExecuteUpdate] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteUpdate] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteUpdate] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteUpdate



		protected async Task<ExecuteResult<SaveDocumentReferenceResponsePayload>> ExecuteSaveDocumentReference(SaveDocumentReferenceRequestPayload oRequestPayload)
		{
			// LOCALS //
			ExecuteResult<SaveDocumentReferenceResponsePayload>
				oResult = new ExecuteResult<SaveDocumentReferenceResponsePayload>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:ExecuteSaveDocumentReference]");
				ServiceInvoker oServiceInvoker = new ServiceInvoker();
				oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveDocumentReferenceRequest, SaveDocumentReferenceRequestPayload, SaveDocumentReferenceResponse, SaveDocumentReferenceResponsePayload, SaveDocumentReferenceService, SaveDocumentReferenceResponsePayload>(
					oRequestPayload, oResult, async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[ViolationModel:ExecuteSaveDocumentReference:Success] Success");

						oExecuteResult.Success = true;
					}
				);
				Logger.Trace("[ViolationModel:ExecuteSaveDocumentReference] Invoke complete");
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:ExecuteSaveDocumentReference] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				Logger.Trace("[ViolationModel:ExecuteSaveDocumentReference] oResult=" + oResult?.ToString());
			} //End of finally

			// Finished
			return oResult;
		} //End of method ExecuteSaveDocumentReference



		public async Task<Violation> GetViolation()
		{
			// LOCALS //
			Violation
				oViolation = null;


			// PROCESS //


			// Step 1 - Try to match the currently selected ViolationID
			long lViolationID = await GetConfigurationValue<long>("PPViolationID");
			if ( lViolationID != 0 )
			{
				Logger.Trace("[ViolationModel:GetViolation] ViolationID=" + lViolationID.ToString());
				oViolation = await GetViolation(lViolationID);
			} //End of if ( we have a currently selected violation id )
			else
			{
				// Step 2 - Try to match the currently selected OfflineID
				string sOfflineID = await GetConfigurationValue<string>("PPOfflineID");
				Logger.Trace("[ViolationModel:GetViolation] sOfflineID=" + sOfflineID);
				oViolation = await GetViolation(sOfflineID);
			} //End of if else ( we have a currently selected violation id )

			// Finished
			return oViolation;
		} //End of method GetViolation



		/// <summary>
		/// Get the specific violation by ID.
		/// </summary>
		/// <returns></returns>
		public async Task<Violation> GetViolation(long lViolationID)
		{
			// LOCALS //
			Violation
				oViolation = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolation] lViolationID=" + lViolationID.ToString());
			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if (oViolationDataModel != null)
			{
				oViolation = await oViolationDataModel.QueryViolationByViolationID(lViolationID);
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:GetViolation] oViolation=" + StringUtilities.ForceString(oViolation, "NULL!!"));
			return oViolation;
		} //End of method GetViolation



		protected async Task<Violation> GetViolation(string sOfflineID)
		{
			// LOCALS //
			Violation
				oViolation = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolation:2] sOfflineID=" + sOfflineID);
			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if (oViolationDataModel != null)
			{
				oViolation = await oViolationDataModel.QueryViolationByOfflineID(sOfflineID);
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:GetViolation:2] oViolation=" + StringUtilities.ForceString(oViolation, "NULL!!"));
			return oViolation;
		} //End of method GetViolation



		public async Task ToggleViolationListSortOrder()
		{
			// LOCALS //


			// PROCESS //
			bool
				bSortOrder = await GetConfigurationValue<bool>("PPViolationListSortAsc");

			Logger.Trace("[ViolationModel:ToggleViolationListSortOrder] Current bSortOrder=" + bSortOrder.ToString());

			await SetConfigurationValue("PPViolationListSortAsc", !bSortOrder);
			Logger.Trace("[ViolationModel:ToggleViolationListSortOrder] New bSortOrder=" + (!bSortOrder).ToString());

		} // End of method ToggleViolationListSortOrder



		public async Task<bool> IsViolationListSortOrderAscending()
		{
			// LOCALS //


			// PROCESS //
			bool
				bSortOrder = await GetConfigurationValue<bool>("PPViolationListSortAsc");

			// Finished
			Logger.Trace("[ViolationModel:IsViolationListSortOrderAscending] " + bSortOrder.ToString());
			return bSortOrder;
		} // End of method IsViolationListSortOrderAscending



		public async Task<List<Violation>> GetViolations(bool bTowNowSortedFirst = false)
		{
			// LOCALS //
			long
				lCompanyLotID = await GetConfigurationValue<long>("PPCompanyLotID");


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolations:2] lCompanyLotID=" + lCompanyLotID.ToString());

			return await GetViolations(lCompanyLotID, bTowNowSortedFirst);
		} // End of method GetViolations



		protected async Task<List<Violation>> GetViolations(long lCompanyLotID, bool bTowNowSortedFirst)
		{
			// LOCALS //
			List<Violation>
				oViolations = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolations] lCompanyLotID=" + lCompanyLotID.ToString());

			// See if we need to check to delete deleted records
			await CheckForIsDeletedViolations();

			// get the sort order preference
			bool bSortAscendingOnCreatedDate = await IsViolationListSortOrderAscending();

			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if (oViolationDataModel != null)
			{
				oViolations = await oViolationDataModel.QueryViolationsByLot(lCompanyLotID, bSortAscendingOnCreatedDate);
			} //End of if

			// See if we should present tow now violations first in the list
			if (bTowNowSortedFirst && oViolations != null && oViolations.Count > 0)
			{
				if (bSortAscendingOnCreatedDate)
				{
					oViolations = oViolations.OrderByDescending((v) => v.IsTowNow).ThenBy((v) => v.CreatedDate).ToList();
				}
				else
				{
					oViolations = oViolations.OrderByDescending((v) => v.IsTowNow).ThenByDescending((v) => v.CreatedDate).ToList();
				}
			}

			// Make sure we aren't null...
			if (oViolations == null)
			{
				oViolations = new List<Violation>();
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:GetViolations] oViolations=" + (oViolations != null ? string.Concat(oViolations.Select(o => o.ToString())) : "NULL!!!"));
			return oViolations;
		} // End of method GetViolations



		// The lots of the session's configuration (tow destinations)
		public async Task<QuameFen.Shared.Core.Models.Types.Lots> GetLots()
		{
			Logger.Trace("[ViolationModel:GetLots]");
			return await GetConfigurationValue<QuameFen.Shared.Core.Models.Types.Lots>("LotList");
		} // End of method GetLots



		public async Task<List<ViolationType>> GetViolationTypes()
		{
			// LOCALS //
			long
				lCompanyLotID = await GetConfigurationValue<long>("PPCompanyLotID");


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolationTypes:2] lCompanyLotID=" + lCompanyLotID.ToString());

			return await GetViolationTypes(lCompanyLotID);
		} // End of method GetViolationTypes



		public async Task<List<ViolationType>> GetViolationTypes(long lCompanyLotID)
		{
			// LOCALS //
			List<ViolationType>
				oViolationTypes = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolationTypes] lCompanyLotID=" + lCompanyLotID.ToString());
			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if ( oViolationDataModel != null )
			{
				oViolationTypes = await oViolationDataModel.QueryViolationTypesByLot(lCompanyLotID);
			} // End of if

			// Make sure we aren't null...
			if ( oViolationTypes == null )
			{
				oViolationTypes = new List<ViolationType>();
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:GetViolationTypes] oViolationTypes=" + (oViolationTypes != null ? string.Concat(oViolationTypes.Select(o => o.ToString())) : "NULL!!!"));
			return oViolationTypes;
		} //End of method GetViolationTypes



		/// <summary>
		/// Generate a list of summaries
		/// </summary>
		/// <returns></returns>
		public async Task<List<ViolationSummary<T>>> GetViolationSummary<T>(List<T> oItems) where T : class, ICompanyLotID
		{
			// LOCALS //
			List<ViolationSummary<T>>
				oViolationSummaries = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:GetViolationSummary]");
			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if ( oViolationDataModel != null )
			{
				oViolationSummaries = await oViolationDataModel.QueryViolationSummary<T>(oItems);
			} // End of if

			// Make sure we aren't null...
			if ( oViolationSummaries == null )
			{
				oViolationSummaries = new List<ViolationSummary<T>>();
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:GetViolationSummary] oViolationSummaries=" + (oViolationSummaries != null ? string.Concat(oViolationSummaries.Select(o => o.ToString())) : "NULL!!!"));
			return oViolationSummaries;
		} //End of method GetViolationSummary



		public async Task<bool> DumpAll()
		{
			// PROCESS //
			TinyIoCContainer.Current.Resolve<ViolationDataModel>();

			// Finished
			return true;
		} //End of method DumpAll



		public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			OutboxResult
				oResult = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:SendMessage] oOutboxMessage=" + StringUtilities.ForceString(oOutboxMessage));
			if ( oOutboxMessage != null )
			{
				if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationStatusUpdateOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationStatusUpdate(oOutboxMessage);
				} //End of if
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationCreatedOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationCreated(oOutboxMessage);
				} //End of else if
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationUpdatedOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationUpdated(oOutboxMessage);
				} //End of else if
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationSaveDocumentReferenceOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationSaveDocumentReference(oOutboxMessage);
				} //End of else if
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationTowJobStatusUpdateOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationTowJobStatusUpdate(oOutboxMessage);
				} //End of else if
				else if ( oOutboxMessage.MessageTypeName.Equals(typeof(ViolationDetailUpdateOutboxMessage).FullName) )
				{
					oResult = await OutboxViolationDetailUpdate(oOutboxMessage);
				} //End of else if
			} //End of if

			// Did the service respond with a success?
			bool bSent = oResult != null ? oResult.Sent : false;

			// Log the transaction to AppEvents for this payload
			Logger.Trace("[ViolationModel:SendMessage] Log to AppEvents");
			await LogAppEvent(oOutboxMessage, oResult);

			// Finished
			Logger.Trace("[ViolationModel:SendMessage] bSent=" + bSent.ToString());
			return bSent;
		} //End of method SendMessage



		protected async Task<OutboxResult> OutboxViolationStatusUpdate(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false;

			TransactionMetaData oMetaData = null;

			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationStatusUpdate]");

				// Get the context and message for this outbox message
				var oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				var
					oRequestPayload = JsonConvert.DeserializeObject<ViolationStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

				//NOTE - Save the violation update to session on the remote host using the service
				var
					oExecuteResultSave = await ExecuteSaveStatus(oRequestPayload);
				oMetaData = oExecuteResultSave.TransactionMetaData;

				// Coming back from the call?
				if (oExecuteResultSave.Success)
				{
					Logger.Trace("[ViolationModel:OutboxViolationStatusUpdate] Success");
					bSuccess = oExecuteResultSave.Success;
				} //End of if
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:OutboxViolationStatusUpdate] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				//NOP
			} //End of finally

			Logger.Trace("[ViolationModel:OutboxViolationStatusUpdate] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationStatusUpdate



		protected async Task<OutboxResult> OutboxViolationCreated(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false;
			TransactionMetaData
				oMetaData = null;


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationCreated]");

				// Get the context and message for this outbox message
				var
					oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				var
					oRequestPayload = JsonConvert.DeserializeObject<ViolationCreatedOutboxMessage>(oOutboxMessage.MessageJson);

				//NOTE - Save the violation creation on the remote host using the service
				var
					oExecuteResultSave = await ExecuteSave(oRequestPayload);
				oMetaData = oExecuteResultSave.TransactionMetaData;
				Logger.Trace("[ViolationModel:OutboxViolationCreated] oResult=" + oExecuteResultSave?.ToString());

				if (!oExecuteResultSave.Success && oExecuteResultSave.ErrorCode == 30)//ErrorCode 30...Duplicate <--> Client Token
				{
					Logger.Trace($"[ViolationModel:OutboxViolationCreated] DUPLICATE VIOLATION. FORCE TO SUCCESS.");
					oExecuteResultSave.Success = true;
				}

				// Coming back from the call?
				bool bAbort = false;
				bool bWasDisallowed = oExecuteResultSave.Result?.Context?.Status?.ToUpper().Contains("DISALLOWED") ?? false;
				string sAbortReason = null;
				if (!oExecuteResultSave.Success && oExecuteResultSave.Executed) //If the service was unable to to connect, it's ok to hang on to the response
				{
					bAbort = true;
					sAbortReason = $"{oExecuteResultSave?.ErrorMessage} ({oExecuteResultSave?.ErrorCode})";
					Logger.Trace($"[ViolationModel:OutboxViolationCreated] Host returned Error");
				}
				else if ( oExecuteResultSave.Success && bWasDisallowed ) //Code == VIOLATION_STATUS_DISALLOWED
				{
					bAbort = true;
					sAbortReason = oExecuteResultSave?.Result?.Display != null && oExecuteResultSave?.Result?.Display.Count > 0 ? oExecuteResultSave?.Result?.Display[ 0 ] ?? "" : "Violation disallowed by host";
					Logger.Trace($"[ViolationModel:OutboxViolationCreated] Host disallowed");
				}
				Logger.Trace($"[ViolationModel:OutboxViolationCreated] abort={bAbort}");

				//Abort the DB transaction
				if (bAbort) //If the service was unable to create the violation and it didn't execute (couldn't reach it)
				{
					// When a violation is being aborted, we will remove the offline violation from the local database.
					//	Then we'll send an alert

					Logger.Trace($"[ViolationModel:OutboxViolationCreated] ABORTED VIOLATION.  Delete the offline violation. offlineId={oRequestPayload?.clientToken}");

					// Remove the violation from the database.  It showed up in the patrol list because of the 'create outbox' entry
					//	that we just aborted
					bool
						bDeleted = false;
					ViolationDataModel
						oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
					if ( oViolationDataModel != null )
					{
						bDeleted = await oViolationDataModel.DeleteOfflineViolation(oRequestPayload?.clientToken);
					} // End of if
					Logger.Trace($"[ViolationModel:OutboxViolationCreated] deleted={bDeleted}");

					if ( bDeleted )
					{
						// let the user know this violation was deleted...
						IAlertManager<RangerAlertType> oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
						if ( oAlertManager != null )
						{
							oAlertManager.Notify("Violation not Created", $"Violation could not be created.\n\nReason: {sAbortReason}", RangerAlertType.Home, AlertPriority.Normal, true);
						}	// End of if
					} // End of if
					Logger.Trace("[ViolationModel:OutboxViolationCreated] FORCE SUCCESS");
					bSuccess = true;
				} //End of if
				else
				{
					bSuccess = oExecuteResultSave.Success;
				} //End of else

				// Release our instance variables
				oRequestPayload = null;
				sAbortReason = null;
			} //End of try
			catch ( Exception E )
			{
				Logger.Trace("[ViolationModel:OutboxViolationCreated] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				//NOP
			} //End of finally

			// Finished
			Logger.Trace("[ViolationModel:OutboxViolationCreated] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationCreated



		/// <summary>
		/// Send the message to the remote host requesting an update to the violation.  There are a number of reasons we'd be doing
		/// this, including:
		/// - The PatrolJobID has changed
		/// - Mod the violation to add/remove offline image
		/// - Resend a message because of potential update alert
		/// - etc...
		/// </summary>
		/// <param name="oOutboxMessage"></param>
		/// <returns></returns>
		protected async Task<OutboxResult> OutboxViolationUpdated(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false,
				bWebServiceSuccess = false;
			TransactionMetaData
				oMetaData = null;
			long
				lViolationID = -1;
			List<int>
				oDebugMarkers = new List<int>();


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationUpdated]");
				oDebugMarkers.Add(10);
				// Get the context and message for this outbox message
				ViolationOutboxContext
					oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				ViolationUpdatedOutboxMessage
					oUpdatedMessage = JsonConvert.DeserializeObject<ViolationUpdatedOutboxMessage>(oOutboxMessage.MessageJson);

				// Request the violation from the remote host
				ExecuteResult<GetViolationByIDResponsePayload>
					oExecuteResultGet = await ExecuteGetViolationByID(oUpdatedMessage);
				oMetaData = oExecuteResultGet.TransactionMetaData;
				oDebugMarkers.Add(20);
				bWebServiceSuccess = oExecuteResultGet.Success;

				// Is the service available and did it return a sucessful response?
				if ( oExecuteResultGet.Success )
				{
					if ( oExecuteResultGet.Result.Violations != null
					&&   oExecuteResultGet.Result.Violations.Count > 0 )
					{
						// Convert the payload to store in our database
						oDebugMarkers.Add(30);
						Violation oViolation = ViolationConverter(oExecuteResultGet.Result.Violations[ 0 ]);
						Logger.Trace("[ViolationModel:OutboxViolationUpdated] oViolation=" + oViolation);
						lViolationID = oViolation.ViolationID;
						bool
							bAssignedPatrol = false,
							bMatchedViolation = false,
							bMatchedAssignedLot = false;

						// Is this newly assigned to our current patrol?
						PatrolModel oPatrolModel = new PatrolModel();
						bAssignedPatrol = await oPatrolModel.IsPatrolAssigned(oViolation.PatrolJobID);
						if ( !bAssignedPatrol )
						{
							// Is there a match on the violation id even though we aren't assigned to the patrol now? We can update it.
							bMatchedViolation = false;
							ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
							if ( oViolationDataModel != null )
							{
								if ( await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID) != null )
								{
									bMatchedViolation = true;
									Logger.Trace("[ViolationModel:OutboxViolationUpdated] Found match on ViolationID even though PatrolJobID doesn't match. Update it anyhow");
								}
							} // End of if
							oDebugMarkers.Add(40);

							// Is this newly assigned to our current patrols lot?
							if ( !bMatchedViolation )
							{
								bMatchedAssignedLot = await oPatrolModel.IsLotAssigned(oViolation.CompanyLotID);
								if ( bMatchedAssignedLot )
								{
									Logger.Trace("[ViolationModel:OutboxViolationUpdated] Found match on CompanyLotID even though PatrolJobID doesn't match.  Update it anyhow");
								} //End of if
								oDebugMarkers.Add(45);
							} //End of if
						} //End of if

						Logger.Trace($"[ViolationModel:OutboxViolationUpdated] bAssignedPatrol={bAssignedPatrol}, bMatchedViolation={bMatchedViolation}, bMatchedAssignedLot={bMatchedAssignedLot}");
						if ( bAssignedPatrol || bMatchedViolation || bMatchedAssignedLot )
						{
							// Update our DB with the new information
							Logger.Trace("[ViolationModel:OutboxViolationUpdated] Update Database");
							oDebugMarkers.Add(50);
							ViolationDataModel
								oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
							if ( oViolationDataModel != null )
							{
								oDebugMarkers.Add(60);

							string
								sAlertTitle = null,
								sAlertMessage = null;
							RangerAlertType
								eAlertType = RangerAlertType.TimedAndLogged;
							bool
								bTowNow = false;

								// Is there an offline image that was made public?
								await RenameFilesForOfflineViolation(oViolation);
								oDebugMarkers.Add(65);

									Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Lookup.  oViolation.ViolationID={oViolation?.ViolationID}");
									Violation oMatch = await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID);
									Logger.Trace($"[ViolationModel:OutboxViolationUpdated] oMatch={oMatch}");
									bool bOverrideDeleted = false;
									if (oViolation.Status == "TICKETED" || oViolation.Status == "WARNING") //Starting to Touch a Ticket or warning has "deleted" it (removed it from the list)
									{
										bOverrideDeleted = true;
										Logger.Trace($"[ViolationModel:OutboxViolationUpdated] OVERRIDE oViolation.Status={oViolation.Status} oViolation.StatusTime={oViolation.StatusTime?.ToOTADate()}");
									}
									Logger.Trace($"[ViolationModel:OutboxViolationUpdated] oViolation.IsDeleted={oViolation.IsDeleted} overrideDeleted={bOverrideDeleted}");
									if ( oViolation.IsDeleted == true && !bOverrideDeleted )
									{
										// REMOVE
										Logger.Trace("[ViolationModel:OutboxViolationUpdated] Remove. DELETE.");
										oDebugMarkers.Add(70);
										if ( oMatch != null )
										{
											bSuccess = await oViolationDataModel.DeleteViolation(oViolation);
											Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Delete operation bSuccess={bSuccess}");
											bSuccess = true;
											oDebugMarkers.Add(80);
										} //End of if
										else
										{
											Logger.Trace($"[ViolationModel:OutboxViolationUpdated] oViolation.HistoricalOfflineID={oViolation.HistoricalOfflineID}");
											bSuccess = await oViolationDataModel.DeleteOfflineViolation(oViolation.HistoricalOfflineID);
											Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Delete OFFLINE operation bSuccess={bSuccess}");
											bSuccess = true;
											oDebugMarkers.Add(90);
										}

										if ( bSuccess )
										{
											sAlertTitle = "Violation Deleted";
											sAlertMessage = "A violation was deleted";
											// Only bounce if this message was targetted at our record.  Otherwise, we'll just silently update
											//	and if there are points of interest, the UI will update accordingly.
											if ( await GetConfigurationValue<long>("PPViolationID") == lViolationID )
											{
												Logger.Trace($"[ViolationModel:OutboxViolationUpdated] Bounce");
												eAlertType = RangerAlertType.Home;
											} // End of if
											oDebugMarkers.Add(100);
										} // End of if
									} //End of if
									else
									{
										bTowNow = oViolation.IsTowNow;
										oDebugMarkers.Add(110);

										// NOT REMOVE - UPDATE OR INSERT
										if ( oMatch != null )
										{
											oDebugMarkers.Add(120);
											Logger.Trace("[ViolationModel:OutboxViolationUpdated] Match Found. UPDATE.");
											bSuccess = await oViolationDataModel.UpdateViolation(oViolation);
											if ( bSuccess )
											{
												sAlertTitle = "Violation Updated";
												sAlertMessage = "A violation was updated";
												oDebugMarkers.Add(130);
											}
										} //End of if
										else
										{
											oDebugMarkers.Add(140);
											Logger.Trace("[ViolationModel:OutboxViolationUpdated] No Match Found. INSERT.");
											bSuccess = await oViolationDataModel.InsertViolation(oViolation);
											oDebugMarkers.Add(145);
											await UpdateSelectedViolation(oViolation);
											if ( bSuccess )
											{
												sAlertTitle = "Violation Added";
												sAlertMessage = "A violation was added";
												oDebugMarkers.Add(150);
											}
										} //End of else
									} // End of else
									oDebugMarkers.Add(160);

									// Send a message to the user letting them know this
									if ( sAlertTitle != null && sAlertMessage != null )
									{
										IAlertManager<RangerAlertType> oAlertManager = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
										if ( oAlertManager != null )
										{
											oAlertManager.Notify(sAlertTitle, sAlertMessage + $".  Detail:\n\nLot: {oViolation.LotName}\nVehicle: {oViolation.GetFormattedVehicleDescription("No Vehicle Description")}\nViolation: {oViolation.ViolationDescription}\nViolation ID: {oViolation.ViolationID}\n", eAlertType, AlertPriority.Normal, true);
										}
									} // End of if
									oDebugMarkers.Add(170);
									Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - bCheckForTowNowNotification={bTowNow}");
									if ( bTowNow )
									{
										Violation vTowNow = await oViolationDataModel.QueryViolationByViolationID(oViolation.ViolationID);
										Logger.Trace("[ViolationModel:OutboxViolationUpdated] TOW NOW - Found record");
										if ( vTowNow != null )
										{
											Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - vTowNow.LastTowNowAlertDateTime.Ticks={vTowNow?.LastTowNowAlertDateTime.Ticks}");
											if ( vTowNow.LastTowNowAlertDateTime.Ticks == DateTime.MinValue.Ticks )
											{
												IAlertManager<RangerAlertType> oAlert = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
												oAlert.Notify("Tow Now", $"A violation has been flagged Tow Now.  Detail:\n\nLot: {vTowNow.LotName}\nVehicle: {vTowNow.GetFormattedVehicleDescription("No Vehicle Description")}\nViolation: {vTowNow.ViolationDescription}\nViolation ID: {vTowNow.ViolationID}\n", RangerAlertType.None, AlertPriority.Highest, true);
												bool
													bMarked = await oViolationDataModel.UpdateLastTowNowAlertDateTime(vTowNow.ViolationID);
												Logger.Trace($"[ViolationModel:OutboxViolationUpdated] TOW NOW - bMarked={bMarked}");
											} // End of if
										} // End of if
									} // End of if
									oDebugMarkers.Add(180);

									// Free up our instance variable
									sAlertTitle = null;
									sAlertMessage = null;
							} // End of if ( we have a valid violation model )
							oViolationDataModel = null;
						} //End of if
						else
						{
							Logger.Trace("[ViolationModel:OutboxViolationUpdated] Violation not assigned to this driver");
							bSuccess = true;
						} //End of else

						// free up our instance variables
						oViolation = null;
						oPatrolModel = null;
					} //End of if
					else
					{
						Logger.Trace("[ViolationModel:OutboxViolationUpdated] WARNING - No Violations");
						bSuccess = true;
						//NOTE - This scenario can occur if we are sent a newly updated violation, but we have not assigned it because of the lot/patrol
						//		   currently assigned to our device.
					} //End of else
				} //End of if ( is the service available and it returned a successful response? )

				// free up our instance variables
				oUpdatedMessage = null;
				oExecuteResultGet = null;
			} //End of try
			catch ( Exception E )
			{
				Logger.Trace("[ViolationModel:OutboxViolationUpdated] EXCEPTION E=" + E.ToString());
				oDebugMarkers.Add(500);
			} //End of catch
			finally
			{
				// Tag our debug marker so we know how we did it...
				try
				{
					if ( bWebServiceSuccess && !bSuccess )
					{
						AppEventModel
							oEventModel = new AppEventModel();
						await oEventModel.Add("Violation Update",
							"bSuccess=" + bSuccess.ToString() +
							", bWebServiceSuccess=" + bWebServiceSuccess.ToString() +
							"\nViolationID=" + lViolationID.ToString() +
							"\nMarkers=" + string.Join(",", oDebugMarkers.Select(x => x)),
							AppEventCategoryType.General,
							AppEventPriorityType.Informative
							);
					}	// End of if
				} //End of try
				catch ( Exception E2 )
				{
					Logger.Trace("[ViolationModel:OutboxViolationUpdated] EXCEPTION E2=" + E2.ToString());
				} //End of catch
				finally
				{
					//NOP
				} //End of finally
			} //End of finally

			Logger.Trace("[ViolationModel:OutboxViolationUpdated] bWebServiceSuccess=" + bWebServiceSuccess.ToString());
			Logger.Trace("[ViolationModel:OutboxViolationUpdated] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationUpdated



		protected async Task<OutboxResult> OutboxViolationSaveDocumentReference(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false;

			TransactionMetaData oMetaData = null;

			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationSaveDocumentReference]");

				// Get the context and message for this outbox message
				var
					oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				var
					oRequestPayload = JsonConvert.DeserializeObject<ViolationSaveDocumentReferenceOutboxMessage>(oOutboxMessage.MessageJson);

				//NOTE - Save the document reference on the remote host using the service
				var
					oExecuteResultSave = await ExecuteSaveDocumentReference(oRequestPayload);
				oMetaData = oExecuteResultSave.TransactionMetaData;

				if (!oExecuteResultSave.Success && StringUtilities.ForceString(oExecuteResultSave.ErrorMessage).ToLower().Contains("document already exists") )
				{
					Logger.Trace($"[ViolationModel:OutboxViolationSaveDocumentReference] DUPLICATE DOCUMENT REFERENCE. FORCE TO SUCCESS.");
					oExecuteResultSave.Success = true;
				}

				// Coming back from the call?
				if (oExecuteResultSave.Success)
				{
					Logger.Trace("[ViolationModel:OutboxViolationSaveDocumentReference] Success");
					bSuccess = oExecuteResultSave.Success;
				} //End of if
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:OutboxViolationSaveDocumentReference] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				//NOP
			} //End of finally

			Logger.Trace("[ViolationModel:OutboxViolationSaveDocumentReference] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationSaveDocumentReference



		protected async Task<OutboxResult> OutboxViolationTowJobStatusUpdate(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false;
			TransactionMetaData oMetaData = null;

			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate]");

				// Get the context and message for this outbox message
				var
					oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				var
					oRequestPayload = JsonConvert.DeserializeObject<ViolationTowJobStatusUpdateOutboxMessage>(oOutboxMessage.MessageJson);

				// Send the tow job status to the remote host using the service
				ExecuteResult<HandleTowJobStatusResponsePayload>
					oExecuteResultStatus = await ExecuteHandleTowJobStatus(oRequestPayload);
				oMetaData = oExecuteResultStatus.TransactionMetaData;

				// Coming back from the call?
				// oExecuteResultStatus.Success may be false even if the update was performed on the server. Check to see if the server returned an updated status.
				if (oExecuteResultStatus.Success || (oExecuteResultStatus.Result != null && oExecuteResultStatus.Result.Status != null && oExecuteResultStatus.Result.Status.StatusID > 0))
				{
					Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] Success");
					Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] oExecuteResultStatus=" + oExecuteResultStatus.ToString());

					// Update the status in the data model.
					//	Only update if the web request was successful so we don't update locally from a failed result.
					ViolationDataModel
						oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
					if ( oViolationDataModel != null )
					{
						Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] ViolationID=" + oOutboxContext.ViolationID.ToString());
						Violation oViolation = await oViolationDataModel.QueryViolationByViolationID(oOutboxContext.ViolationID);
						if ( oViolation != null )
						{
							Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] oViolation=" + oViolation?.ToString());
							long
								lNewStatusID = oExecuteResultStatus.Result.Status.StatusID;
							DateTime
								dNewStatusTime = oExecuteResultStatus.Result.Status.StatusTime.Equals(DateTime.MinValue) ? oViolation.TowJobStatusTime : oExecuteResultStatus.Result.Status.StatusTime.ToLocalTime();
							bool
								bUpdateSuccess = await oViolationDataModel.UpdateViolationTowJobStatus(oViolation, lNewStatusID, dNewStatusTime,  null, null, null, null);
							Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] bUpdateSuccess=" + bUpdateSuccess.ToString());
						} //End of if ( the violation is in our database )
					} // End of if

					// Free up our instance variables
					oViolationDataModel = null;

					// Signal the successful result of the entire outbox operation
					bSuccess = true;
				} //End of if
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				//NOP
			} //End of finally

			Logger.Trace("[ViolationModel:OutboxViolationTowJobStatusUpdate] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationTowJobStatusUpdate



		protected async Task<OutboxResult> OutboxViolationDetailUpdate(OutboxMessage oOutboxMessage)
		{
			// LOCALS //
			bool
				bSuccess = false;
			TransactionMetaData oMetaData = null;


			// PROCESS //
			try
			{
				Logger.Trace("[ViolationModel:OutboxViolationDetailUpdate]");

				// Get the context and message for this outbox message
				var
					oOutboxContext = JsonConvert.DeserializeObject<ViolationOutboxContext>(oOutboxMessage.ContextJson);
				var
					oRequestPayload = JsonConvert.DeserializeObject<ViolationDetailUpdateOutboxMessage>(oOutboxMessage.MessageJson);

				//NOTE - Update the violation detail on the remote host using the service
				var
					oExecuteResultSave = await ExecuteUpdate(oRequestPayload);
				oMetaData = oExecuteResultSave.TransactionMetaData;

				// Coming back from the call?
				if (oExecuteResultSave.Success)
				{
					Logger.Trace("[ViolationModel:OutboxViolationDetailUpdate] Success");
					bSuccess = true;
				} //End of if
			} //End of try
			catch (Exception E)
			{
				Logger.Trace("[ViolationModel:OutboxViolationDetailUpdate] EXCEPTION E=" + E.ToString());
			} //End of catch
			finally
			{
				//NOP
			} //End of finally

			Logger.Trace("[ViolationModel:OutboxViolationDetailUpdate] bSuccess=" + bSuccess.ToString());
			return new OutboxResult(bSuccess, oMetaData);
		} //End of method OutboxViolationDetailupdate



		protected Violation ViolationConverter(ViolationDataObject oViolationDataObject)
		{
			// PROCESS //
			Logger.Trace("[ViolationModel:ViolationConverter]");

			// Return the converted violation to the caller
			var
			   oViolation = new Violation
				{
					Address1 = oViolationDataObject.address1,
					AttendanceRequiredFlag = oViolationDataObject.attendanceRequiredFlag,
					Category = oViolationDataObject.category,
					City = oViolationDataObject.city,
					CompanyID = oViolationDataObject.companyID,
					CompanyLotID = oViolationDataObject.companyLotID,
					DisallowmentRuleID = oViolationDataObject.disallowmentRuleID,
					DocumentsAvailableFlag = oViolationDataObject.documentsAvailableFlag,
					DriverNotes = oViolationDataObject.driverNotes,
					GracePeriod = oViolationDataObject.gracePeriod,
					Latitude = oViolationDataObject.GPS.Latitude,
					Longitude = oViolationDataObject.GPS.Longitude,
					GpsTime = oViolationDataObject.GPS.GpsTime,
					LastAlertDateTime = DateTime.MinValue,
					License = oViolationDataObject.license,
					LicenseState = oViolationDataObject.licenseState,
					ViolationID = oViolationDataObject.violationID,
					OfflineID = "",
					HistoricalOfflineID = oViolationDataObject.clientToken,
					PatrolJobID = oViolationDataObject.patrolJobID,
					PreapprovalRequiredFlag = oViolationDataObject.preapprovalRequiredFlag,
					SessionID = oViolationDataObject.sessionID,
					State = oViolationDataObject.state,
					Status = oViolationDataObject.status,
					Username = oViolationDataObject.username,
					UserEntryFlag = oViolationDataObject.userEntryFlag,
					Vin = oViolationDataObject.vin,
					VehicleColor = oViolationDataObject.vehicleColor,
					VehicleID = oViolationDataObject.vehicleID,
					VehicleMake = oViolationDataObject.vehicleMake,
					VehicleModel = oViolationDataObject.vehicleModel,	
					VehicleYear = oViolationDataObject.vehicleYear,
					Space = oViolationDataObject.space,
					WarningTagRequiredFlag = oViolationDataObject.warningTagRequiredFlag,
					ViolationTypeID = oViolationDataObject.violationTypeID,
					PreapprovalUsername = oViolationDataObject.preapprovalUsername,
					Zip = oViolationDataObject.zip,

					StatusTime = oViolationDataObject.statusTime.ToLocalTime(),
					WarningTagTime = oViolationDataObject.warningTagTime.ToNullableLocalTime(),
					PreapprovalTime = oViolationDataObject.preapprovalTime.ToNullableLocalTime(),
					LastApprovalNoticeTime = oViolationDataObject.lastApprovalNoticeTime.ToNullableLocalTime(),
					CreatedDate = oViolationDataObject.createdDate.ToLocalTime(),
					OpportunityTime = oViolationDataObject.opportunityTime.ToNullableLocalTime(),
					OpportunityTimeCalculated = oViolationDataObject.opportunityTimeCalculated,
					CancelledTime = oViolationDataObject.cancelledTime.ToNullableLocalTime(),

					TowJobID = oViolationDataObject.towJobID,
					TowJobHostStatusID = oViolationDataObject.towJobStatusID,
					TowJobHostStatusDescription = oViolationDataObject.towJobStatus,
					TowJobAssignedDriverNumber = oViolationDataObject.towJobAssignedDriverNumber,
					TowJobAssignedDriverName = oViolationDataObject.towJobAssignedDriverName,
					TowJobAssignedTruckNumber = oViolationDataObject.towJobAssignedTruckNumber,

					IsDeleted = oViolationDataObject.isDeleted,
					LotName = oViolationDataObject.lotName,
					ViolationDescription = oViolationDataObject.violationDescription,
					JobStatus = oViolationDataObject.jobStatus,
					DriverUsername = oViolationDataObject.driverUsername,	// Used to indicate the driver that is assigned the tow job for this violation.
					VehicleDescription = oViolationDataObject.vehicleDescription,

					CaseNumber = oViolationDataObject.caseNumber,
					CaseNumberTime = oViolationDataObject.caseNumberTime.ToNullableLocalTime(),

					IsTowNow = oViolationDataObject.isTowNow,
					LastTowNowAlertDateTime = DateTime.MinValue
			};
			return oViolation;
		} //End of method ViolationConverter



		protected ViolationType ViolationTypeConverter(ViolationTypeDataObject oViolationTypeDataObject, long lCompanyLotID)
		{
			// PROCESS //
			Logger.Trace("[ViolationModel:ViolationTypeConverter]");

			var
				oViolationType = new ViolationType
				{
					ViolationTypeID = oViolationTypeDataObject.violationTypeID,
					CompanyLotID = lCompanyLotID,
					CompanyID = oViolationTypeDataObject.companyID,
					Description = oViolationTypeDataObject.description,
					Order = oViolationTypeDataObject.order,
					Category = oViolationTypeDataObject.category,
					RulesCount = oViolationTypeDataObject.rulesCount,
					LotCount = oViolationTypeDataObject.lotCount,
					WarningTagRequiredPossibly = oViolationTypeDataObject.warningTagRequiredPossibly,
					IsDeleted = oViolationTypeDataObject.isDeleted
				};

			// Return the converted violation type to the caller
			return oViolationType;
		} //End of method ViolationTypeConverter



		/// <summary>
		/// Session has been closed.  Clean up all of the caches that are saved to be eforted at the start of the next session
		/// to be safe.
		/// </summary>
		public async Task<bool> SessionClosed()
		{
			// LOCALS //
			bool
				bSuccess = false;
			ViolationDataModel
				oViolationDataModel = null;


			// PROCESS //
			Logger.Trace("[ViolationModel:SessionClosed]");
			oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if ( oViolationDataModel != null )
			{
				bSuccess = await oViolationDataModel.Destroy();
			} // End of if

			// Finished
			Logger.Trace("[ViolationModel:SessionClosed] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		} //End of method SessionClosed


		private static DateTime LastCheckForIsDeleted { get; set; } = DateTime.MinValue;
		private async Task<int> CheckForIsDeletedViolations()
		{
			// LOCALS //
			int
				numDeleted = 0;
			DateTime
				now = DateTime.Now;
			TimeSpan
				timeLastChecked = now - LastCheckForIsDeleted;


			// PROCESS //
			Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] lastChecked={timeLastChecked}, CheckForIsDeletedInterval={CheckForIsDeletedInterval}");
			if (timeLastChecked >= CheckForIsDeletedInterval)
			{
				Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] DELETE NOW");
				numDeleted = await DeleteIsDeletedViolations(DeleteIsDeletedInterval);
				LastCheckForIsDeleted = now;
			}

			// Finished
			Logger.Trace($"[ViolationModel:CheckForIsDeletedViolations] numDeleted={numDeleted}");
			return numDeleted;
		}

		private async Task<int> DeleteIsDeletedViolations(TimeSpan expiration)
		{
			// LOCALS //
			int
				numDeleted = 0;

			// PROCESS //
			Logger.Trace($"[ViolationModel:DeleteIsDeletedViolations] expiration={expiration}");
			ViolationDataModel oViolationDataModel = TinyIoCContainer.Current.Resolve<ViolationDataModel>();
			if ( oViolationDataModel != null )
			{
				numDeleted = await oViolationDataModel.DeleteOldIsDeletedViolations(new List<string>(){ "TICKETED", "WARNING" }, expiration);
			} // End of if

			// Finished
			Logger.Trace($"[ViolationModel:DeleteIsDeletedViolations] numDeleted={numDeleted}");
			return numDeleted;
		}

	} //End of class ViolationModel

} //End of namespace
