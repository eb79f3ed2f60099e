/*
 * Login result fields beyond ErrorInfo. All of them are strings, including SessionID, while the
 * request payloads carry the session as a long, so callers must convert it before reusing it.
 */
using System.Net.Mime;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ValidateUser
{

    public class ValidateUserResponsePayload : RangerResponsePayload
    {
        //
        // Construction
        //
        public ValidateUserResponsePayload() : base()
        {
            Logger.Trace("[ValidateUserResponsePayload:ValidateUserResponsePayload]");
        }
        //
        // Properties
        //
        public string Username { get; set; }
        public string SessionID { get; set; }
        public string Uuid { get; set; }
        public string TcID { get; set; }
        public string TcName { get; set; }
    }
}
