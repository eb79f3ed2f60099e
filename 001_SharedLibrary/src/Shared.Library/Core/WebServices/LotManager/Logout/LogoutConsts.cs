using System;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.Logout
{
    /// <summary>
    /// LogoffUserRequest class
    /// </summary>
    public class LogoutRequest : RangerRequest<LogoutRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public LogoutRequestPayload logoffUserRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public LogoutRequest()
            : base()
        {
            Logger.Trace("[LogoutRequest:LogoutRequest]");
        }
    }

    /// <summary>
    /// LogoffUserRequest payload
    /// </summary>
    public class LogoutRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public LogoutRequestPayload()
            : base()
        {
            Logger.Trace("[LogoutRequestPayload:LogoutRequestPayload]");

            SessionID = 0;
        }
    }

    /// <summary>
    /// LogoffUserRequest response
    /// </summary>
    public class LogoutResponse : RangerResponse<LogoutResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public LogoutResponse()
            : base()
        {
            Logger.Trace("[LogoutResponse:LogoutResponse]");
        }
    }

    /// <summary>
    /// LogoffUserRequest response payload
    /// </summary>
    public class LogoutResponsePayload : RangerResponsePayload 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public LogoutResponsePayload()
            : base()
        {
            Logger.Trace("[LogoutResponsePayload:LogoutResponsePayload]");
        }
    }

    /// <summary>
    /// LogoffUserRequest service definition.
    /// </summary>
    public class LogoutService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "logoff";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public LogoutService(LogoutRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[LogoutService:LogoutService]");
        }
    }
}
