/*
 * Returns a context object and the applied status as TowJobStatusContextDataObject and
 * TowJobStatusStatusDataObject. Both stay null unless the response fills them.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class HandleTowJobStatusResponsePayload : RangerResponsePayload
    {
        public TowJobStatusContextDataObject Context { get; set; }
        public TowJobStatusStatusDataObject Status { get; set; }

        public HandleTowJobStatusResponsePayload()
        {
            Logger.Trace("[HandleTowJobStatusResponsePayload:HandleTowJobStatusResponsePayload]");
        }
    }
}
