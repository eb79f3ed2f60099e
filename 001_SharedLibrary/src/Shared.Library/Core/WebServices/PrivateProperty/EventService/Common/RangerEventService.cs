/*
 * Sets ServiceUrlSegment to the event-service base address; LogRangerEventService builds on this
 * class and adds its own MethodUrlSegment.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    public class RangerEventService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT  = "https://test.service.example/pp/eventService.asmx/";

        public RangerEventService()
        {
            Logger.Trace("[RangerEventService:RangerEventService]");
            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
