/*
 * Carries the session to end, as a long that starts at 0, plus a fresh GPSDataObject created in
 * the constructor.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout
{
    public class LogoutRequestPayload : RangerRequestPayload
    {
        public long SessionID { get; set; }

        public GPSDataObject GPS { get; set; }

        public LogoutRequestPayload()
        {
            Logger.Trace("[LogoutRequestPayload:LogoutRequestPayload]");

            SessionID = 0;

            GPS = new GPSDataObject(true);
        }
    }
}
