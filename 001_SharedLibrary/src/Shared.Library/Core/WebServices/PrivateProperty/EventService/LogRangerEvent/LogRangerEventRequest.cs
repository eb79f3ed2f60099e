/*
 * Typed request for the event-logging call; req returns the inherited Payload as a
 * LogRangerEventRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventRequest : RangerRequest<LogRangerEventRequestPayload>
    {
		public LogRangerEventRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public LogRangerEventRequest()
		{
            Logger.Trace("[LogRangerEventRequest:LogRangerEventRequest]");
		}
    }
}
