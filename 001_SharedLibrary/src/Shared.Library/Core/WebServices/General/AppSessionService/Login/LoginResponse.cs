/*
 * Typed response for the login call, whose payload is a LoginResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Login
{
    public class LoginResponse : RangerResponse<LoginResponsePayload>
    {
        public LoginResponse()
        {
            Logger.Trace("[LoginResponse:LoginResponse]");
        }
    }
}
