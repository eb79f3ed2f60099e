/*
 * Fetches the holds recorded for the current storage job and turns each returned HoldDataObject
 * into a HoldResult. HoldModel.Execute reads SessionID and StorageJobID from the
 * ConfigurationDataModel resolved through TinyIoC, calls the get-hold service, copies its
 * ErrorInfo onto the result and, on success, builds the list. HoldResult is a flat copy of the
 * service's hold fields, with timestamps kept as strings, including separate time-zone-adjusted
 * forms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager;
using QuameFen.Shared.Core.WebServices.LotManager.GetHold;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold
{
    public class HoldModel : RangerModel
    {
        public HoldModel()
        {
        }

        /// <summary>
        /// Result is assigned only when the service reports success, so callers should test Success
        /// before reading Result. An empty Items list gives Success true with an empty list.
        /// </summary>
        public virtual async Task<ExecuteResult<List<HoldResult>>> Execute()
        {
            ExecuteResult<List<HoldResult>> oResult = new ExecuteResult<List<HoldResult>>();

            try
            {
                // The trace tags read ExecuteSearch although the method is named Execute, so log
                // searches for this model must use that tag.
                Logger.Trace("[HoldModel:ExecuteSearch]");

                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                long lSessionID = await oConfigDB.Get<long>("SessionID");
                // The job comes from configuration, so Execute takes no arguments and returns the
                // holds for whichever job is stored under StorageJobID.
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[HoldModel:ExecuteSearch] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[HoldModel:ExecuteSearch] lJobID=" + lJobID.ToString());

                GetHoldRequestPayload oParamPayload = new GetHoldRequestPayload();                
                oParamPayload.SessionID = lSessionID;
                oParamPayload.JobID = lJobID;

                GetHoldService service = new GetHoldService(
                    new GetHoldRequest()
                    {
                        Payload = oParamPayload
                    });

                GetHoldResponse oServiceResponse = await service.ExecuteAsync<GetHoldResponse>();
                if (oServiceResponse != null && oServiceResponse.Payload != null && oServiceResponse.Payload.ErrorInfo != null)
                {
                    GetHoldResponsePayload oResponsePayload = oServiceResponse.Payload;
                    // Error details are copied before the IsSuccess check so that a server error
                    // message reaches the caller even when no list is built.
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);

                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[HoldModel:ExecuteSearch] Successful");
                        Logger.Trace("[HoldModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);
                        // A new list is built on each call, in the same order as the service's
                        // Items.
                        oResult.Result = new List<HoldResult>();
                        foreach (HoldDataObject oHoldDataObject in oResponsePayload.Items)
                        {
                            oResult.Result.Add(new HoldResult(oHoldDataObject));
                        }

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
                // Exceptions are only logged. The caller sees Success not set to true and, if the
                // exception came after the list was created, a partly filled Result.
                Logger.Trace("[HoldModel:ExecuteSearch] EXEPTION E=" + E);
            }

            Logger.Trace("[HoldModel:ExecuteSearch] bSuccess=" + oResult);

            return oResult;
        }
    }

    public class HoldResult
    {
        public long ID { get; set; }
        public long JobID { get; set; }
        public string AccountCode { get; set; }
        public string Type { get; set; }
        public string Status { get; set; }
        public string CreateName { get; set; }
        public string CreateBadgeNumber { get; set; }
        public string CreateComments { get; set; }
        public string ReleaseName { get; set; }
        public string ReleaseBadgeNumber { get; set; }
        public string ReleaseComments { get; set; }
        public string LastModifiedBy { get; set; }
        public string LastModifiedDate { get; set; }
        public string CreateUsername { get; set; }
        public string CreateTimestamp { get; set; }
        public string ReleaseUsername { get; set; }
        public string ReleaseTimestamp { get; set; }
        public string CreateTimestampTzAdjusted { get; set; }
        public string ReleaseTimestampTzAdjusted { get; set; }

        /// <summary>
        /// The defaults are -1 for both IDs and empty strings elsewhere, so a HoldResult built this
        /// way has no null text fields.
        /// </summary>
        public HoldResult()
        {            
            this.ID = -1;
            this.JobID = -1;
            this.AccountCode = "";
            this.Type = "";
            this.Status = "";
            this.CreateName = "";
            this.CreateBadgeNumber = "";
            this.CreateComments = "";
            this.ReleaseName = "";
            this.ReleaseBadgeNumber = "";
            this.ReleaseComments = "";
            this.LastModifiedBy = "";
            this.LastModifiedDate = "";
            this.CreateUsername = "";
            this.CreateTimestamp = "";
            this.ReleaseUsername = "";
            this.ReleaseTimestamp = "";
            this.CreateTimestampTzAdjusted = "";
            this.ReleaseTimestampTzAdjusted = "";
        }

        /// <summary>
        /// Copies every field one to one. The argument must be non-null, and any string the service
        /// left null stays null here.
        /// </summary>
        public HoldResult(HoldDataObject oHoldDataObject)
        {
            this.ID = oHoldDataObject.ID;
            this.JobID = oHoldDataObject.JobID;
            this.AccountCode = oHoldDataObject.AccountCode;
            this.Type = oHoldDataObject.Type;
            this.Status = oHoldDataObject.Status;
            this.CreateName = oHoldDataObject.CreateName;
            this.CreateBadgeNumber = oHoldDataObject.CreateBadgeNumber;
            this.CreateComments = oHoldDataObject.CreateComments;
            this.ReleaseName = oHoldDataObject.ReleaseName;
            this.ReleaseBadgeNumber = oHoldDataObject.ReleaseBadgeNumber;
            this.ReleaseComments = oHoldDataObject.ReleaseComments;
            this.LastModifiedBy = oHoldDataObject.LastModifiedBy;
            this.LastModifiedDate = oHoldDataObject.LastModifiedDate;
            this.CreateUsername = oHoldDataObject.CreateUsername;
            this.CreateTimestamp = oHoldDataObject.CreateTimestamp;
            this.ReleaseUsername = oHoldDataObject.ReleaseUsername;
            this.ReleaseTimestamp = oHoldDataObject.ReleaseTimestamp;
            this.CreateTimestampTzAdjusted = oHoldDataObject.CreateTimestampTzAdjusted;
            this.ReleaseTimestampTzAdjusted = oHoldDataObject.ReleaseTimestampTzAdjusted;
        }

        public override string ToString()
        {
            return BririDex.Shared.Core.Utilities.StringUtilities.GetProperties(this);
        }
    }
}
