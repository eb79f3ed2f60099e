/*
 * Groups an event entry with system info and client details. The constructor creates all three
 * child objects, so callers can set nested fields at once, and the event timestamp is taken when
 * this payload is built.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.Common;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.EventService.LogRangerEvent
{
    public class LogRangerEventRequestPayload : RangerRequestPayload
    {
        public EventLogDataObject EventLog { get; set; }
        public SystemInfoDataObject SystemInfo { get; set; }
        public ClientDataObject Client { get; set; }

        public LogRangerEventRequestPayload()
        {
            Logger.Trace("[LogRangerEventRequestPayload:LogRangerEventRequestPayload]");

            this.EventLog = new EventLogDataObject();
            this.SystemInfo = new SystemInfoDataObject();
            this.Client = new ClientDataObject();
        }
    }
}
