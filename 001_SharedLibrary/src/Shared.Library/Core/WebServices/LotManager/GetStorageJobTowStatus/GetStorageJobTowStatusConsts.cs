using System;
using System.Linq;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetStorageJobTowStatus
{
    /// <summary>
    /// GetStorageJobTowStatus request class
    /// </summary>
    public class GetStorageJobTowStatusRequest : RangerRequest<GetStorageJobTowStatusRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public GetStorageJobTowStatusRequestPayload getStorageJobTowStatusRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetStorageJobTowStatusRequest()
            : base()
        {
            Logger.Trace("[GetStorageJobTowStatusRequest:GetStorageJobTowStatusRequest]");
        }
    }

    /// <summary>
    /// GetStorageJobTowStatus request payload
    /// </summary>
    public class GetStorageJobTowStatusRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// The ID of the job to search for tow job data for.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetStorageJobTowStatusRequestPayload()
            : base()
        {
            Logger.Trace("[GetStorageJobTowStatusRequestPayload:GetStorageJobTowStatusRequestPayload]");

            // Default values.
            SessionID = -1;
            JobID = -1;
        }
    }

    /// <summary>
    /// GetStorageJobTowStatus response
    /// </summary>
    public class GetStorageJobTowStatusResponse : RangerResponse<GetStorageJobTowStatusResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetStorageJobTowStatusResponse()
            : base()
        {
            Logger.Trace("[GetStorageJobTowStatusResponse:GetStorageJobTowStatusResponse]");
        }
    }

    /// <summary>
    /// GetStorageJobTowStatus response payload
    /// </summary>
    public class GetStorageJobTowStatusResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Storage job ID where the tow job status data is from.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Assigned"
        /// </summary>
        public DateTime AssignedTime { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Enroute"
        /// </summary>
        public DateTime EnrouteTime { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Arrived"
        /// </summary>
        public DateTime ArrivedTime { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Hooked"
        /// </summary>
        public DateTime HookedTime { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Dropped"
        /// </summary>
        public DateTime DroppedTime { get; set; }

        /// <summary>
        /// Date and time of the tow status of "Cleared"
        /// </summary>
        public DateTime ClearedTime { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetStorageJobTowStatusResponsePayload()
            : base()
        {
            Logger.Trace("[GetStorageJobTowStatusResponsePayload:GetStorageJobTowStatusResponsePayload]");

            // Default values.
            JobID = -1;
            AssignedTime = DateTime.MinValue;
            EnrouteTime = DateTime.MinValue;
            ArrivedTime = DateTime.MinValue;
            HookedTime = DateTime.MinValue;
            DroppedTime = DateTime.MinValue;
            ClearedTime = DateTime.MinValue;
        }
    }

    /// <summary>
    /// GetStorageJobTowStatus service definition.
    /// </summary>
    public class GetStorageJobTowStatusService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "getStorageJobTowStatus";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public GetStorageJobTowStatusService(GetStorageJobTowStatusRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[GetStorageJobTowStatusService:GetStorageJobTowStatusService]");
        }
    }
}
