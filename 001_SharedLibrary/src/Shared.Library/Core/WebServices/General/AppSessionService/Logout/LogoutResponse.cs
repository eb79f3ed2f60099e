/*
 * Typed response for the logout call, whose payload is a LogoutResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout
{
    public class LogoutResponse : RangerResponse<LogoutResponsePayload>
    {
        public LogoutResponse()
        {
            Logger.Trace("[LogoutResponse:LogoutResponse]");
        }
    }
}
