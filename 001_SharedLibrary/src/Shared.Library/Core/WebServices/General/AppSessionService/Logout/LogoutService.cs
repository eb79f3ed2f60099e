/*
 * Picks the app-session base address and sets MethodUrlSegment to the "logout" operation name.
 */
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Common;
using  BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout
{
    public class LogoutService: RangerAppSessionService
    {
        protected const string METHOD_URL_SEGMENT  = "logout";

        public LogoutService()
        {
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
