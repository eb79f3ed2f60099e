/*
 * Picks the app-session base address and sets MethodUrlSegment to the "login" operation name.
 */
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Login
{
    public class LoginService : RangerAppSessionService
    {
        protected const string METHOD_URL_SEGMENT = "login";

        public LoginService()
        {
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
