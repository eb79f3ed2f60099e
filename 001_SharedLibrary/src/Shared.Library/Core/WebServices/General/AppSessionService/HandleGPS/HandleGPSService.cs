/*
 * Picks the app-session base address through RangerAppSessionService and sets MethodUrlSegment to
 * the "handleGPS" operation name.
 */
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS
{
    public class HandleGPSService : RangerAppSessionService
    {
        protected const string METHOD_URL_SEGMENT  = "handleGPS";

        public HandleGPSService()
        {
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
