/*
 * Typed response for the event-logging call, whose payload is a LogRangerEventResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventResponse : RangerResponse<LogRangerEventResponsePayload>
    {
		public LogRangerEventResponse()
		{
            Logger.Trace("[LogRangerEventResponse:LogRangerEventResponse]");
		}
    }
}
