/*
 * Queues LPR assistant supplemental data in the outbox and later sends it to the
 * save-supplemental-data web service. AddSupplementalData builds an outbox message and hands it,
 * with an empty context, to the OutboxBackgroundModel resolved from TinyIoC. SendMessage is the
 * IOutboxSender entry point: it matches the stored type name and routes the message to
 * OutboxSaveSupplementalData. That method rebuilds the request from the stored JSON and calls
 * ExecuteSaveSupplementalData. SendMessage turns the resulting OutboxResult into its sent flag and
 * logs it as an app event.
 */
#region Using Directives

using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant.OutboxMessages;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData;

using Newtonsoft.Json;
using TinyIoC;

using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Database.Outbox;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant
{
	#region Class Definition

	public class LprAssistantModel : RangerModel, IOutboxSender
	{
		#region Constructors

		public LprAssistantModel()
		{

		}

		#endregion
		#region Public Methods

		/// <summary>
		/// Returns false without queuing anything when license or licenseState is null or empty.
		/// The other fields, including images, are passed through as given. Returns true only when
		/// an outbox model resolves and its Add reports success.
		/// </summary>
		public async Task<bool> AddSupplementalData(
			string license,
			string licenseState,
			string location,
			string driverNotes,
			string lprLicense,
			double lprLicenseConfidence,
			string lprLicenseState,
			double lprLicenseStateConfidence,
			int lprImageIndex,
			List<string> images)
		{
			bool bSuccess = false;

			if (!string.IsNullOrEmpty(license) && 
				!string.IsNullOrEmpty(licenseState))
			{
				// Local time of the call, stored with its time zone as the message's creation
				// time, so later sends from the outbox carry the queue time rather than the send
				// time.
				var dtCreated = DateTime.Now;

				// Create the request message for the outbox.
				SaveSupplementalDataOutboxMessage oRequestPayload = new SaveSupplementalDataOutboxMessage
				{
					// Set the ID to null so that be used to retrieve the next available ID from the outbox manager.
					ID = null,

					// Generate a unique identifier for the outbox message GUID.
					GUID = Guid.NewGuid().ToString(),

					// Fill out other data.
					SessionID = await GetConfigurationValue<Int64>("SessionID"),
					CreatedTime = dtCreated.ToOTADateTimeWithTimeZone(),
					License = license,
					LicenseState = licenseState,
					Location = location,
					DriverNotes = driverNotes,
					LPRLicense = lprLicense,
					LPRLicenseConfidence = lprLicenseConfidence,
					LPRLicenseState = lprLicenseState,
					LPRLicenseStateConfidence = lprLicenseStateConfidence,
					LPRImageIndex = lprImageIndex,
					Images = images
				};

				LprAssistantOutboxContext oLprAssistantOutboxContext = new LprAssistantOutboxContext();

				// Add the supplemental data to the local outbox manager.
				OutboxBackgroundModel oOutboxModel = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();

				// If the resolved model is null, bSuccess stays false and the data is not queued.
				if (oOutboxModel != null)
				{
					bSuccess = oOutboxModel.Add(
						message: oRequestPayload,
						context: oLprAssistantOutboxContext);
				}
			}

			Logger.Trace("[LprAssistantModel:AddSupplementalData] bSuccess=" + bSuccess);

			return bSuccess;
		}

		/// <summary>
		/// Returns true only when the message is a SaveSupplementalDataOutboxMessage and the web
		/// call succeeded. Any other type name leaves messageResult null, so bSent is false and
		/// LogAppEvent receives a null result.
		/// </summary>
		public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
		{
			OutboxResult messageResult = null;

			Logger.Trace(string.Format("[LprAssistantModel:SendMessage] oOutboxMessage={0}", oOutboxMessage));

			if (oOutboxMessage != null)
			{
				// Matches on the full type name stored with the message, so renaming or moving
				// SaveSupplementalDataOutboxMessage stops already-queued messages from being
				// recognised.
				if (oOutboxMessage.MessageTypeName.Equals(typeof(Shared.Core.Models.PrivateProperty.LprAssistant.OutboxMessages.SaveSupplementalDataOutboxMessage).FullName))
				{
					messageResult = await OutboxSaveSupplementalData(oOutboxMessage);
				}
			}

			// This function returns boolean value that allows the framework to know if this model was the sender of the stated message.
			bool bSent = messageResult?.Sent == true;

			Logger.Trace("[LprAssistantModel:SendMessage] Log to AppEvents");

			await LogAppEvent(oOutboxMessage, messageResult);

			Logger.Trace("[LprAssistantModel:SendMessage] bSent=" + bSent);

			return bSent;
		}

		#endregion
		#region Protected Methods

		/// <summary>
		/// Rebuilds the request from MessageJson and runs the web call. Any exception, including a
		/// deserialization failure, is logged and yields a failed result. The metadata stays null
		/// if the failure happens before the call returns.
		/// </summary>
		protected async Task<OutboxResult> OutboxSaveSupplementalData(OutboxMessage oOutboxMessage)
		{
			bool bSuccess = false;
			TransactionMetaData oMetaData = null;

			try
			{
				Logger.Trace("[LprAssistantModel:OutboxSaveSupplementalData]");

				// Get the outbox message and context from the parameter.
				var oOutboxContext = JsonConvert.DeserializeObject<LprAssistantOutboxContext>(oOutboxMessage.ContextJson);
				// SaveSupplementalDataOutboxMessage derives from
				// SaveSupplementalDataRequestPayload, so the deserialized message is passed
				// straight to ExecuteSaveSupplementalData as its request payload.
				var oOutboxRequest = JsonConvert.DeserializeObject<SaveSupplementalDataOutboxMessage>(oOutboxMessage.MessageJson);

				var executeResult = await ExecuteSaveSupplementalData(oOutboxRequest);

				oMetaData = executeResult.TransactionMetaData;

				if (executeResult.Success)
				{
					Logger.Trace("[LprAssistantModel:OutboxSaveSupplementalData] Success");

					bSuccess = executeResult.Success;
				}
			}
			catch (Exception e)
			{
				Logger.Trace("[LprAssistantModel:OutboxSaveSupplementalData] EXCEPTION E=" + e);
			}

			Logger.Trace("[LprAssistantModel:OutboxSaveSupplementalData] bSuccess=" + bSuccess);

			// Return a new outbox result object with the composed results.
			return new OutboxResult(bSuccess, oMetaData);
		}

		/// <summary>
		/// Success is set only inside the success callback, so it keeps its initial value when the
		/// service does not report success. An exception still returns the instance created before
		/// the try, never null.
		/// </summary>
		protected async Task<ExecuteResult<SaveSupplementalDataResponsePayload>> ExecuteSaveSupplementalData(
			SaveSupplementalDataRequestPayload oRequestPayload)
		{
			ExecuteResult<SaveSupplementalDataResponsePayload> oResult = new ExecuteResult<SaveSupplementalDataResponsePayload>();
			try
			{
				Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData]");

				ServiceInvoker oServiceInvoker = new ServiceInvoker();

				oResult = await oServiceInvoker.InvokeWebServiceMethod<SaveSupplementalDataRequest, SaveSupplementalDataRequestPayload,
					SaveSupplementalDataResponse, SaveSupplementalDataResponsePayload, SaveSupplementalDataService, SaveSupplementalDataResponsePayload>(oRequestPayload, oResult,
					// Success
					async (oResponsePayload, oExecuteResult) =>
					{
						Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData:Success] Success");
						Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData:Success] oResponsePayload=" + StringUtilities.ForceString(oResponsePayload));

						oExecuteResult.Success = true;
					});

				Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData] Invoke complete");
			}
			catch (Exception e)
			{
				Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData] EXEPTION E=" + e);
			}

			Logger.Trace("[LprAssistantModel:ExecuteSaveSupplementalData] oResult=" + oResult);

			return oResult;
		}

		#endregion
	}
	#endregion
}
