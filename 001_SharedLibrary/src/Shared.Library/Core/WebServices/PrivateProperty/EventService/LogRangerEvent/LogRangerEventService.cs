/*
 * Picks the event-service base address through RangerEventService and sets MethodUrlSegment to the
 * "logRangerEvent" operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventService: RangerEventService
    {
        protected const string METHOD_URL_SEGMENT  = "logRangerEvent";

        public LogRangerEventService()
        {
            Logger.Trace("[LogRangerEventService:LogRangerEventService:1]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
