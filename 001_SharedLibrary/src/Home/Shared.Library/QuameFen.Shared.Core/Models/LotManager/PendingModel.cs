/*
 * Supports the pending-vehicle work of the lot manager: it lists pending storage jobs, saves a new
 * or admitted vehicle through the SaveJob web service, and reads a job's tow status. Each method
 * reads the session ID from the ConfigurationDataModel resolved from TinyIoC, fills a request
 * payload, awaits the service and turns the response into an ExecuteResult. Success is set to true
 * only when the response carries error info that reports success. A null response, payload or
 * error info gives "Communication Failure". An exception is traced and swallowed, so the caller
 * gets back the partly filled result without Success.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;

using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.LotManager.GetStorageJobTowStatus;
using QuameFen.Shared.Core.WebServices.LotManager.SaveJob;

using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager
{
    /// <summary>
    /// PendingModel
    /// </summary>
    public class PendingModel : SearchModel
    {
        /// <summary>
        /// Replaces the inherited SearchQuery with a new query that has only ShowPending set, then
        /// runs the base parameterless search, which reads that property. Any query a caller
        /// assigned earlier is overwritten by this call.
        /// </summary>
        public override async Task<ExecuteResult<List<StorageJobSummary>>> ExecuteSearch()
        {
            Logger.Trace("[PendingModel:ExecuteSearch]");
            SearchQuery oSearchQuery = new SearchQuery();
            oSearchQuery.ShowPending = true;
            SearchQuery = oSearchQuery;
            return await base.ExecuteSearch();
        }

        public async Task<ExecuteResult<string>> ExecuteAdd(PendingVehicle oPendingVehicle)
        {
            ExecuteResult<string> oResult = new ExecuteResult<string>();
            try
            {
                Logger.Trace("[PendingModel:ExecuteAdd]");
                // The request carries whatever value the configuration store holds under
                // "SessionID".
                long lSessionId = await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>("SessionID");
                Logger.Trace("[PendingModel:ExecuteAdd] lSessionID=" + lSessionId);

                SaveJobRequestPayload oRequestPayload = new SaveJobRequestPayload();
                oRequestPayload.SessionID = lSessionId;
                // With a null vehicle the request still goes out, carrying only the session ID.
                if (oPendingVehicle != null)
                {
                    // Add sends Notes but neither a JobID nor AdmitToLotFlag. ExecuteAdmit does
                    // the reverse: it sends those two and leaves Notes out.
                    oRequestPayload.LotID = oPendingVehicle.LotID;
                    oRequestPayload.Barcode = oPendingVehicle.Barcode;
                    oRequestPayload.Notes = oPendingVehicle.Notes;
                    oRequestPayload.Year = oPendingVehicle.Year;
                    oRequestPayload.Color = oPendingVehicle.Color;
                    oRequestPayload.Make = oPendingVehicle.Make;
                    oRequestPayload.Model = oPendingVehicle.Model;
                    oRequestPayload.VIN = oPendingVehicle.VIN;
                    oRequestPayload.LicensePlate = oPendingVehicle.LicensePlate;
                    oRequestPayload.LicensePlateState = oPendingVehicle.LicensePlateState;
                }

                // A new service object is built for each call, with the payload wrapped in a
                // SaveJobRequest.
                SaveJobResponse oResponse = await new SaveJobService(
                    new SaveJobRequest()
                    {
                        Payload = oRequestPayload
                    }
                ).ExecuteAsync<SaveJobResponse>();
                // All three objects must be present before the server's error info is read.
                // SetErrorDetails runs even when the server reports failure, so the caller sees
                // that failure's details.
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    SaveJobResponsePayload oResponsePayload = oResponse.Payload;
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // Only here is Success set. The saved job's payload is traced but not
                    // returned, so Result stays unset.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[PendingModel:ExecuteAdd] Successful");
                        Logger.Trace("[PendingModel:ExecuteAdd] oResponsePayload=" + oResponsePayload);
                        oResult.Success = true;
                    }
                }
                else
                {
                    // Covers a missing response, payload or error info alike. A thrown exception
                    // does not reach this line.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception e)
            {
                // The exception is not rethrown, so the method still returns oResult below without
                // Success.
                Logger.Trace("[PendingModel:ExecuteAdd] EXEPTION E=" + e.ToString());
            }
            Logger.Trace("[PendingModel:ExecuteAdd] oResult=" + oResult);
            return oResult;
        }

        /// <summary>
        /// Uses the same SaveJob request as ExecuteAdd, but marks it as an admit to the lot and
        /// adds the job ID and the admit start type, date and time.
        /// </summary>
        public async Task<ExecuteResult<string>> ExecuteAdmit(PendingVehicle oPendingVehicle)
        {
            ExecuteResult<string> oResult = new ExecuteResult<string>();
            try
            {
                Logger.Trace("[PendingModel:ExecuteAdmit]");
                long lSessionId = await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>("SessionID");
                Logger.Trace("[PendingModel:ExecuteAdmit] lSessionID=" + lSessionId);

                SaveJobRequestPayload oRequestPayload = new SaveJobRequestPayload();
                oRequestPayload.SessionID = lSessionId;
                if (oPendingVehicle != null)
                {
                    // The admit flag is set only inside the null check. With a null vehicle the
                    // request is sent without it and is not an admit.
                    oRequestPayload.AdmitToLotFlag = true;
                    oRequestPayload.JobID = oPendingVehicle.JobID;
                    oRequestPayload.LotID = oPendingVehicle.LotID;
                    oRequestPayload.Barcode = oPendingVehicle.Barcode;
                    oRequestPayload.Year = oPendingVehicle.Year;
                    oRequestPayload.Color = oPendingVehicle.Color;
                    oRequestPayload.Make = oPendingVehicle.Make;
                    oRequestPayload.Model = oPendingVehicle.Model;
                    oRequestPayload.VIN = oPendingVehicle.VIN;
                    oRequestPayload.LicensePlate = oPendingVehicle.LicensePlate;
                    oRequestPayload.LicensePlateState = oPendingVehicle.LicensePlateState;
                    // The enum is sent by name, so the server receives "NOW", "DROP" or "CLR".
                    oRequestPayload.AdmitStartTimeType = oPendingVehicle.AdmitStartTimeType.ToString();

                    // The timestamp is split into a date part and a 24-hour "HHmm" time; for
                    // example, 14:05 becomes "1405". In a custom .NET format "/" is replaced by
                    // the current culture's date separator. With the constructor default of
                    // DateTime.MinValue the time is "0000".
                    oRequestPayload.AdmitStartDate = oPendingVehicle.AdmitStartTimestamp.ToString("yyyy/MM/dd");
                    oRequestPayload.AdmitStartTime = oPendingVehicle.AdmitStartTimestamp.ToString("HHmm");
                }

                SaveJobResponse oResponse = await new SaveJobService(
                    new SaveJobRequest()
                    {
                        Payload = oRequestPayload
                    }
                ).ExecuteAsync<SaveJobResponse>();
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    SaveJobResponsePayload oResponsePayload = oResponse.Payload;
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[PendingModel:ExecuteAdmit] Successful");
                        Logger.Trace("[PendingModel:ExecuteAdmit] oResponsePayload=" + oResponsePayload);
                        oResult.Success = true;
                    }
                }
                else
                {
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[PendingModel:ExecuteAdd] EXEPTION E=" + e.ToString());
            }
            Logger.Trace("[PendingModel:ExecuteAdd] oResult=" + oResult);
            return oResult;
        }

        /// <summary>
        /// Asks the tow-status service about one storage job, identified by lJobId together with
        /// the session ID. Result is filled only on success.
        /// </summary>
        public async Task<ExecuteResult<TowStatus>> ExecuteTowStatus(long lJobId)
        {
            ExecuteResult<TowStatus> oResult = new ExecuteResult<TowStatus>();
            try
            {
                Logger.Trace("[PendingModel:ExecuteTowStatus]");
                long lSessionId = await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>("SessionID");
                Logger.Trace("[PendingModel:ExecuteTowStatus] lSessionID=" + lSessionId);

                GetStorageJobTowStatusRequestPayload oRequestPayload = new GetStorageJobTowStatusRequestPayload();
                oRequestPayload.SessionID = lSessionId;
                oRequestPayload.JobID = lJobId;

                GetStorageJobTowStatusResponse oResponse = await new GetStorageJobTowStatusService(
                    new GetStorageJobTowStatusRequest()
                    {
                        Payload = oRequestPayload
                    }
                ).ExecuteAsync<GetStorageJobTowStatusResponse>();
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    GetStorageJobTowStatusResponsePayload oResponsePayload = oResponse.Payload;
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[PendingModel:ExecuteTowStatus] Successful");
                        Logger.Trace("[PendingModel:ExecuteTowStatus] oResponsePayload=" + oResponsePayload);
                        // TowStatus is built from the whole response payload, and only after the
                        // server reports success.
                        oResult.Result = new TowStatus(oResponsePayload);
                        oResult.Success = true;
                    }
                }
                else
                {
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[PendingModel:ExecuteTowStatus] EXEPTION E=" + e.ToString());
            }
            Logger.Trace("[PendingModel:ExecuteTowStatus] oResult=" + oResult);
            return oResult;
        }
    }
}
