/*
 * Picks the RangerViolationService base and sets MethodUrlSegment to the "handleTowJobStatus"
 * operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class HandleTowJobStatusService : RangerViolationService
    {
        protected const string METHOD_URL_SEGMENT = "handleTowJobStatus";

        public HandleTowJobStatusService()
        {
            Logger.Trace("[HandleTowJobStatusService:HandleTowJobStatusService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
