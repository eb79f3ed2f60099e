/*
 * Carries a new status for one violation, with session, user, time, notes and GPS. The constructor
 * creates only GPS, so statusTime reads as DateTime.MinValue until the caller sets it.
 */
using System;

using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
    public class SaveStatusRequestPayload : RangerRequestPayload
    {
        public long violationID { get; set; }
        public long sessionID { get; set; }
        public string username { get; set; }   
        public string status { get; set; }
        public DateTime statusTime { get; set; }
        public string driverNotes { get; set; }
        public GPSDataObject GPS { get; set; }

        public SaveStatusRequestPayload()
        {
            Logger.Trace("[SaveStatusRequestPayload:SaveStatusRequestPayload]");

            GPS = new GPSDataObject(true);
        }
    }
}
