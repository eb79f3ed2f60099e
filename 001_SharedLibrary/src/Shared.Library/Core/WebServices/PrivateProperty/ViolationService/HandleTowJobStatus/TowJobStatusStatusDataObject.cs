/*
 * Status object returned by the tow job status call, holding a status ID and the time of that
 * status.
 */
using System;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class TowJobStatusStatusDataObject: BaseJsonObject
    {
        public long StatusID { get; set; }
        public DateTime StatusTime { get; set; }

        public TowJobStatusStatusDataObject()
        {
        }
    }
}
