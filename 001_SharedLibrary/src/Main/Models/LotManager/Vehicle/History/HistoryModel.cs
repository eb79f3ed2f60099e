/*
 * Fetches the transaction history of the job stored in local configuration through the transaction
 * history web service. Execute reads SessionID and StorageJobID from the ConfigurationDataModel in
 * the TinyIoC container, sends them in the request payload and awaits the service. When the reply
 * reports success, it copies each returned HistoryDataObject into a HistoryResult. Error details
 * from the reply go into the ExecuteResult before its status is checked, and exceptions are logged
 * instead of thrown, so callers read any failure from the result. HistoryResult is a flat,
 * field-by-field copy of one history entry with -1, empty-string and DateTime.MinValue defaults.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Models;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.WebServices.LotManager.GetTransactionHistory;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.LotManager.Vehicle.History
{
    public class HistoryModel : RangerModel
    {
        //---------------------------------------------------------------------------
        public HistoryModel() { }

        //---------------------------------------------------------------------------
        //---------------------------------------------------------------------------
        public virtual async Task<ExecuteResult<List<HistoryResult>>> Execute()
        {
            // The result is built before the try, so every exit returns this same object, holding
            // whatever was filled in before a failure.
            ExecuteResult<List<HistoryResult>>  oResult = new ExecuteResult<List<HistoryResult>>();

            try
            {
                Logger.Trace("[HistoryModel:ExecuteSearch]");

                // Get Configuration data from DB
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();
                // Session and job both come from configuration, not parameters, so the history is
                // for whatever job was last saved under StorageJobID.
                long lSessionID = await oConfigDB.Get<long>("SessionID");
                long lJobID = await oConfigDB.Get<long>("StorageJobID");

                Logger.Trace("[HistoryModel:ExecuteSearch] lSessionID=" + lSessionID.ToString());
                Logger.Trace("[HistoryModel:ExecuteSearch] lJobID=" + lJobID.ToString());
      
                // Setup Payload
                GetTransactionHistoryRequestPayload oRequestPayload = new GetTransactionHistoryRequestPayload();                
                oRequestPayload.SessionID                    = lSessionID;             // Session ID
                oRequestPayload.JobID                        = lJobID;                 // Job ID

                // Perform web service request
                GetTransactionHistoryService       oService  = new GetTransactionHistoryService(new GetTransactionHistoryRequest() { Payload = oRequestPayload });
                GetTransactionHistoryResponse      oResponse = await oService.ExecuteAsync<GetTransactionHistoryResponse>();

                // Validate response
                if (oResponse != null && oResponse.Payload != null && oResponse.Payload.ErrorInfo != null)
                {
                    // Reached only when the response, its payload and its ErrorInfo are all
                    // present.
                    var oResponsePayload = oResponse.Payload;

                    // Check response status and fill in transaction history
                    oResult.SetErrorDetails(oResponsePayload.ErrorInfo);
                    // Error details are copied before this test, so a reply reporting failure
                    // still passes its details on, while Success stays as the result was created.
                    if (oResponsePayload.ErrorInfo.IsSuccess())
                    {
                        Logger.Trace("[HistoryModel:ExecuteSearch] Successful");
                        Logger.Trace("[HistoryModel:ExecuteSearch] oResponsePayload=" + oResponsePayload);

                        // Copy the list of transaction items returned
                        oResult.Result = new List<HistoryResult>();
                        // Result is assigned before the loop: an empty Items gives an empty list
                        // with Success true, while a null Items makes foreach throw into the
                        // catch, leaving an empty list and Success not set here. Entries keep the
                        // order the service returned them in.
                        foreach(HistoryDataObject oHistoryDataObject in oResponsePayload.Items)
                        {
                            oResult.Result.Add(new HistoryResult(oHistoryDataObject));
                        }

                        oResult.Success = true;
                    }
                }
                else
                {
                    // No error details exist in this case, so only this message is set.
                    oResult.ErrorMessage = "Communication Failure";
                }
            }
            catch (Exception oException)
            {
                // The exception is not rethrown; the result returned below carries no trace of it
                // beyond Success not being set by this method.
                Logger.Trace("[HistoryModel:ExecuteSearch] EXEPTION E=" + oException.ToString());
            }
            Logger.Trace("[HistoryModel:ExecuteSearch] oResult=" + oResult);

            return oResult;
        }
    }

    /// <summary>
    /// One history entry as handed to callers of Execute; times are held both as a DateTime and as
    /// preformatted strings copied from the service.
    /// </summary>
    public class HistoryResult
    {
        public long         MessageID { get; set; }
        public string       KeyVal { get; set; }        
        public string       Username { get; set; }
        public string       Fullname { get; set; }       
        public DateTime     Timestamp   { get; set; }
        public long         TransactionSessionID { get; set; }
        public string       TruckNumber { get; set; }
        public string       DriverName  { get; set; }
        public string       DriverNumber { get; set; }
        public string       VIN { get; set; }
        public long         DriverID { get; set; }
        public long         CurrentMileage { get; set; }
        public long         Odometer { get; set; }
        public string       Status { get; set; }
        public string       TransactionDescription { get; set; }
        public string       StatusTime { get; set; }
        public string       StatusTimeFormatted { get; set; }
        public string       TimestampFormatted { get; set; }
        public string       TimestampFormattedTzAdjusted { get; set; }

        //---------------------------------------------------------------------------
        public HistoryResult()
        {
            // Numeric fields default to -1, Timestamp to DateTime.MinValue and strings to empty,
            // so a blank instance has no null strings.
            MessageID                            = -1;
            KeyVal                               = "";
            Username                             = "";
            Fullname                             = "";
            Timestamp                            = DateTime.MinValue;
            TransactionSessionID                 = -1;
            TruckNumber                          = "";
            DriverName                           = "";
            DriverNumber                         = "";
            VIN                                  = "";
            DriverID                             = -1;
            CurrentMileage                       = -1;
            Odometer                             = -1;
            Status                               = "";
            TransactionDescription               = "";
            StatusTime                           = "";
            StatusTimeFormatted                  = "";
            TimestampFormatted                   = "";
            TimestampFormattedTzAdjusted         = "";
        }

        //---------------------------------------------------------------------------
        public HistoryResult(HistoryDataObject oHistoryDataObject)
        {
            // Copies each field from the data object unchanged; a null argument throws
            // NullReferenceException on the first access.
            MessageID                            = oHistoryDataObject.MessageID;
            KeyVal                               = oHistoryDataObject.KeyVal;
            Username                             = oHistoryDataObject.Username;
            Fullname                             = oHistoryDataObject.Fullname;
            // Timestamp is copied as a DateTime, while TimestampFormatted and
            // TimestampFormattedTzAdjusted are copied as strings; no conversion happens here.
            Timestamp                            = oHistoryDataObject.Timestamp;
            TransactionSessionID                 = oHistoryDataObject.TransactionSessionID;
            TruckNumber                          = oHistoryDataObject.TruckNumber;
            DriverName                           = oHistoryDataObject.DriverName;
            DriverNumber                         = oHistoryDataObject.DriverNumber;
            VIN                                  = oHistoryDataObject.VIN;
            DriverID                             = oHistoryDataObject.DriverID;
            CurrentMileage                       = oHistoryDataObject.CurrentMileage;
            Odometer                             = oHistoryDataObject.Odometer;
            Status                               = oHistoryDataObject.Status;
            TransactionDescription               = oHistoryDataObject.TransactionDescription;
            StatusTime                           = oHistoryDataObject.StatusTime;
            StatusTimeFormatted                  = oHistoryDataObject.StatusTimeFormatted;
            TimestampFormatted                   = oHistoryDataObject.TimestampFormatted;
            TimestampFormattedTzAdjusted         = oHistoryDataObject.TimestampFormattedTzAdjusted;
        }

        //---------------------------------------------------------------------------
        public override string ToString()
        {
            // The text form comes from StringUtilities.GetProperties on this instance.
            return StringUtilities.GetProperties(this);
        }
    }
}
