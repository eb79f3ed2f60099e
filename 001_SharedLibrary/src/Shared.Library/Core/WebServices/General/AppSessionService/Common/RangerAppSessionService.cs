/*
 * Sets the inherited ServiceUrlSegment to the app-session base address, so each subclass in this
 * document only has to set its own MethodUrlSegment.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Common
{
    public class RangerAppSessionService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT  = "https://test.service.example/pp/appsessionservice.asmx/";

        public RangerAppSessionService()
        {
            Logger.Trace("[RangerAppSessionService:RangerAppSessionService]");
            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
