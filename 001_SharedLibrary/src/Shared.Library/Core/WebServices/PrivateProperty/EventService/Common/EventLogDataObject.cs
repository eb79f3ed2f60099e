/*
 * One event entry for the event service. The constructor sets Severity to the string "10", takes
 * Timestamp from local time at construction rather than at sending, and sets the other strings to
 * empty.
 */
using System;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common
{
    public class EventLogDataObject : BaseJsonObject
    {
        public string Code { get; set; }
        public string Severity { get; set; }
        public DateTime Timestamp { get; set; }
        public string Summary { get; set; }
        public string Detail { get; set; }

        public EventLogDataObject()
        {
            Code = "";
            Severity = "10";
            // DateTime.Now is local time, and it records when this object was built, not when the
            // event is sent.
            Timestamp = DateTime.Now;
            Summary = "";
            Detail = "";
    	}
    }
}
