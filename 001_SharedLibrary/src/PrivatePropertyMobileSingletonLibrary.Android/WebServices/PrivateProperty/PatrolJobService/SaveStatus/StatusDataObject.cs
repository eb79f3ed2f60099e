/*
 * Patrol job status entry with a status text, for which the class defines six constant values, and
 * a time. The time defaults to the device's local clock when the entry is created.
 */
using System;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus
{
    public class StatusDataObject : BaseJsonObject
    {
        public const string STATUS_ASSIGNED = "ASSIGNED";
        public const string STATUS_UNASSIGNED = "UNASSIGNED";
        public const string STATUS_ENROUTE = "ENROUTE";
        public const string STATUS_ARRIVED = "ARRIVED";
        public const string STATUS_CLEAR = "CLEAR";
        public const string STATUS_CANCEL = "CANCEL";

        public StatusDataObject() : base()
        {
            //
            // Initialize
            //
            status = "";
            statusTime = DateTime.Now;
        }

        public string status { get; set; }
        public DateTime statusTime { get; set; }
    }
}
