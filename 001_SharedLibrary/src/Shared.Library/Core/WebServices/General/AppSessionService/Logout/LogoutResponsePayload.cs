/*
 * Empty payload for the logout response; it adds no fields of its own to RangerResponsePayload.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout
{
    public class LogoutResponsePayload : RangerResponsePayload
    {
        public LogoutResponsePayload()
        {
            Logger.Trace("[LogoutResponsePayload:LogoutResponsePayload]");
        }
    }
}
