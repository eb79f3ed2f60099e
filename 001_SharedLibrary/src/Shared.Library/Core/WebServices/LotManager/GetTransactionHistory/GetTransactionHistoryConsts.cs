using System;
using System.Collections.Generic;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetTransactionHistory
{
    /// <summary>
    /// GetTransactionHistory request class
    /// </summary>
    public class GetTransactionHistoryRequest : RangerRequest<GetTransactionHistoryRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public GetTransactionHistoryRequestPayload getTransactionHistoryRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetTransactionHistoryRequest()
            : base()
        {
            Logger.Trace("[GetTransactionHistoryRequest:GetTransactionHistoryRequest]");
        }
    }

    /// <summary>
    /// GetTransactionHistory request payload
    /// </summary>
    public class GetTransactionHistoryRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// JobID for the job who's history is to fetched.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// The number of rows for the history.
        /// </summary>
        public string RowCount { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetTransactionHistoryRequestPayload()
            : base()
        {
            Logger.Trace("[GetTransactionHistoryRequestPayload:GetTransactionHistoryRequestPayload]");

            SessionID = -1;
            JobID = -1;
            RowCount = "";
        }
    }

    /// <summary>
    /// GetTransactionHistory response
    /// </summary>
    public class GetTransactionHistoryResponse : RangerResponse<GetTransactionHistoryResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetTransactionHistoryResponse()
            : base()
        {
            Logger.Trace("[GetTransactionHistoryResponse:GetTransactionHistoryResponse]");
        }
    }

    /// <summary>
    /// GetTransactionHistory response payload
    /// </summary>
    public class GetTransactionHistoryResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Array of MessageLogTable objects
        /// </summary>
        public List<HistoryDataObject> Items { get; set; }
        

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetTransactionHistoryResponsePayload()
            : base()
        {
            Logger.Trace("[GetTransactionHistoryResponsePayload:GetTransactionHistoryResponsePayload]");
        }
    }

    /// <summary>
    /// GetTransactionHistory service definition.
    /// </summary>
    public class GetTransactionHistoryService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "getTransactionHistory";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public GetTransactionHistoryService(GetTransactionHistoryRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[GetTransactionHistoryService:GetTransactionHistoryService]");
        }
    }

    /// <summary>
    /// Class to represent a single History record.
    /// </summary>
    public class HistoryDataObject : BaseJsonObject
    {
        /// <summary>
        /// The message ID of the notification used to log the transaction.
        /// </summary>
        public Int64 MessageID { get; set; }

        /// <summary>
        /// A unique identifier for the DB record.  May not be unique between different types of notifications.
        /// </summary>
        public string KeyVal { get; set; }

        /// <summary>
        /// The username of the person performing the transaction.
        /// </summary>
        public string Username { get; set; }

        /// <summary>
        /// The full name of the person performing the transaction.
        /// </summary>
        public string Fullname { get; set; }

        /// <summary>
        /// The date and time of the transaction.
        /// </summary>
        public DateTime Timestamp { get; set; }

        /// <summary>
        /// The session ID used to log the transaction.
        /// </summary>
        public Int64 TransactionSessionID { get; set; }

        /// <summary>
        /// The assigned truck to the transaction.
        /// </summary>
        public string TruckNumber { get; set; }

        /// <summary>
        /// The name of the driver performing the transaction.
        /// </summary>
        public string DriverName { get; set; }

        /// <summary>
        /// The number of the driver performing the transaction.
        /// </summary>
        public string DriverNumber { get; set; }

        /// <summary>
        /// The VIN of the driver performing the transaction.
        /// </summary>
        public string VIN { get; set; }

        /// <summary>
        /// The driver ID performing the transaction.
        /// </summary>
        public Int64 DriverID { get; set; }

        /// <summary>
        /// The current recorded mileage at the time of the transaction.
        /// </summary>
        public Int64 CurrentMileage { get; set; }

        /// <summary>
        /// The recorded odometer at the time of the transaction.
        /// </summary>
        public Int64 Odometer { get; set; }

        /// <summary>
        /// The job status, or other form of status at the time of the transaction.
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        /// A generated long description of the transaction used by the web client program to render a description.
        /// </summary>
        public string TransactionDescription { get; set; }

        /// <summary>
        /// The date and time of a job status change, immediate or scheduled.
        /// </summary>
        public string StatusTime { get; set; }

        /// <summary>
        /// The date and time of a job status change, immediate or scheduled.
        /// </summary>
        public string StatusTimeFormatted { get; set; }

        /// <summary>
        /// The date and time of the transaction formtted.
        /// </summary>
        public string TimestampFormatted { get; set; }

        /// <summary>
        /// The date and time of the transaction formatted with time zone offset.
        /// </summary>
        public string TimestampFormattedTzAdjusted { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public HistoryDataObject()
            : base()
        {
            this.MessageID = -1;
            this.KeyVal = "";
            this.Username = "";
            this.Fullname = "";
            this.Timestamp = DateTime.MinValue;
            this.TransactionSessionID = -1;
            this.TruckNumber = "";
            this.DriverName = "";
            this.DriverNumber = "";
            this.VIN = "";
            this.DriverID = -1;
            this.CurrentMileage = -1;
            this.Odometer = -1;
            this.Status = "";
            this.TransactionDescription = "";
            this.StatusTime = "";
            this.StatusTimeFormatted = "";
            this.TimestampFormatted = "";
            this.TimestampFormattedTzAdjusted = "";
        }
    }
}
