/*
 * Describes a tow job status change for one violation and session. The constructor creates only
 * GPS. towJobStatusTime reads as DateTime.MinValue unless set, and towJobLotID is nullable, so
 * leaving it null means no lot is given.
 */
using System;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class HandleTowJobStatusRequestPayload : RangerRequestPayload
    {
        public long sessionID { get; set; }
        public long violationID { get; set; }
        public long towJobStatusID { get; set; }
        public DateTime towJobStatusTime { get; set; }
        /// <summary>
        /// A string rather than a number, so the caller formats the fee text itself.
        /// </summary>
        public string towJobDroppedFee { get; set; }
        public long? towJobLotID { get; set; }      
        public string towJobTicketNumber { get; set; }
        public string DriverNotes { get; set; }
        public GPSDataObject GPS { get; set; }

        public HandleTowJobStatusRequestPayload()
        {
            Logger.Trace("[HandleTowJobStatusRequestPayload:HandleTowJobStatusRequestPayload]");

            GPS = new GPSDataObject(true);
        }
    }
}
