/*
 * Context object returned by the tow job status call, holding a thread ID and a session ID as
 * longs.
 */
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class TowJobStatusContextDataObject: BaseJsonObject
    {
        public long ThreadID { get; set; }      
        public long SessionID { get; set; }

        public TowJobStatusContextDataObject()
        {
        }
    }
}
