/*
 * Empty payload for the event-logging response; it adds no fields of its own to
 * RangerResponsePayload.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventResponsePayload : RangerResponsePayload
    {
        public LogRangerEventResponsePayload()
        {
            Logger.Trace("[LogRangerEventResponsePayload:LogRangerEventResponsePayload]");
        }
    }
}
