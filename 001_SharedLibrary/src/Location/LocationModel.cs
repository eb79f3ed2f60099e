/*
 * Sends a vehicle's new location for a job to the save-location web service and reports the
 * outcome. UpdateLocationRequest carries the caller's input. LocationModel.ExecuteSave reads the
 * session ID and user name from the ConfigurationDataModel resolved through TinyIoC, copies the
 * request into a SaveLocationRequestPayload, awaits the service and maps its ErrorInfo onto an
 * ExecuteResult<bool>. ExecuteSave does not call Validate, so a caller who wants the JobID check
 * must call it before saving.
 */
using System;
using System.Threading.Tasks;

using Newtonsoft.Json;

using TinyIoC;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager;
using QuameFen.Shared.Core.WebServices.LotManager.SaveLocation;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Location
{
    public class LocationModel : RangerModel
    {
        public LocationModel()
        {
        }

        /// <summary>
        /// This method does not let exceptions escape. Any exception from the configuration lookup
        /// or the service call is caught and logged, and the result comes back without Success set
        /// to true. Success becomes true only when the response, its payload and ErrorInfo are all
        /// non-null and ErrorInfo.IsSuccess() holds. A missing response, payload or ErrorInfo gives
        /// the 'Communication Failure' message.
        /// </summary>
        public virtual async Task<ExecuteResult<bool>> ExecuteSave(UpdateLocationRequest oLocation)
        {
            ExecuteResult<bool> oResult = new ExecuteResult<bool>();

            try
            {
                Logger.Trace("[LocationModel:ExecuteSave]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                // The session and user come from stored configuration, not from the request, so
                // the payload carries whatever the configuration currently holds.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                string sUsername = await oConfigDB.Get<string>("UserName");

                Logger.Trace("[LocationModel:ExecuteSave] lSessionID=" + lSessionID.ToString());

                SaveLocationRequestPayload oParamPayload = new SaveLocationRequestPayload();                
                oParamPayload.SessionID = lSessionID;
                oParamPayload.JobID = oLocation.JobID;
                // LotID is a long on the request but a string on the payload, so the default -1
                // would be sent as "-1".
                oParamPayload.LotID = oLocation.LotID.ToString();
                oParamPayload.Row = oLocation.Row;
                oParamPayload.Slot = oLocation.Slot;
                oParamPayload.Barcode = oLocation.Barcode;
                oParamPayload.Username = sUsername;
                oParamPayload.Comment = "Location updated by mobile user";

                SaveLocationService oService = new SaveLocationService(
                    new SaveLocationRequest()
                    {
                        Payload = oParamPayload
                    });

                SaveLocationResponse oServiceResponse = await oService.ExecuteAsync<SaveLocationResponse>();
                if (oServiceResponse != null && oServiceResponse.Payload != null && oServiceResponse.Payload.ErrorInfo != null)
                {
                    SaveLocationResponsePayload oResponsePayload = oServiceResponse.Payload;
                    // Error details are copied before the success check so that a failure reported
                    // by the server still reaches the caller through oResult.
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[LocationModel:ExecuteSave] Successful");
                        Logger.Trace("[LocationModel:ExecuteSave] oResponsePayload=" + oResponsePayload);
                        oResult.Success = true;
                    }
                }
                else
                {
                    // Nothing much we can do here
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception E)
            {                
                Logger.Trace("[LocationModel:ExecuteSave] EXEPTION E=" + E);
            }

            Logger.Trace("[LocationModel:ExecuteSave] oResult=" + oResult);

            return oResult;
        }
    }

    public class UpdateLocationRequest
    {
        public long JobID { get; set; }
        public long LotID { get; set; }
        public string Row { get; set; }
        public string Slot { get; set; }
        public string Barcode { get; set; }

        /// <summary>
        /// The IDs default to -1 and the text fields to empty strings to mark an unfilled request.
        /// Validate rejects only the JobID default.
        /// </summary>
        public UpdateLocationRequest()
        {
            Logger.Trace("[UpdateLocationRequest:UpdateLocationRequest]");

            JobID = -1;
            LotID = -1;
            Row = "";
            Slot = "";
            Barcode = "";
        }

        /// <summary>
        /// Validate either throws ArgumentException or returns null. For example, JobID -1 throws
        /// 'Invalid JobID', while JobID 0 passes. LotID, Row, Slot and Barcode are not checked.
        /// </summary>
        public string Validate()
        {
            string sError = null;

            if (JobID < 0)
            {
                sError = "Invalid JobID";
            }

            if (sError != null)
            {
                throw new ArgumentException(sError);
            }

            return sError;
        }

        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
