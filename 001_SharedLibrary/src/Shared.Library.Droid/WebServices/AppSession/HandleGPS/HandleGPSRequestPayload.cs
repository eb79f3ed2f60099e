/*
 * Body of the GPS request: a session ID and a GPSDataObject. Both constructors leave SessionID at
 * 0. They differ only in whether the GPS data is built empty or from an IGeolocationPosition.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS
{
    /// <summary>
    /// Documentation for HandleGPSRequestPayload.
    /// </summary>
    public class HandleGPSRequestPayload : RangerRequestPayload
    {
        #region Properties...
        public long SessionID { get; set; }
        public GPSDataObject GPS { get; set; }
        #endregion
        
        #region Constructor...
        public HandleGPSRequestPayload() : base()
        {
            Logger.Trace($"[{nameof(HandleGPSRequestPayload)}:{nameof(HandleGPSRequestPayload)}]");
            SessionID = 0;

            // Create an "empty" GPSDataObject...
            GPS = new GPSDataObject(true);
        }

        public HandleGPSRequestPayload(IGeolocationPosition oPosition) : base()
        {
            Logger.Trace($"[{nameof(HandleGPSRequestPayload)}:{nameof(HandleGPSRequestPayload)}:2]");
            SessionID = 0;
            // The GPS data is built from the given position. SessionID is left at 0 here too and
            // has to be assigned separately.
            GPS = new GPSDataObject(oPosition);
        }
        #endregion
    }
}
