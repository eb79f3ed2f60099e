/*
 * Typed response for the tow job status call, whose payload is a
 * HandleTowJobStatusResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class HandleTowJobStatusResponse : RangerResponse<HandleTowJobStatusResponsePayload>
    {
        public HandleTowJobStatusResponse()
        {
            Logger.Trace("[HandleTowJobStatusResponse:HandleTowJobStatusResponse]");
        }
    }
}
