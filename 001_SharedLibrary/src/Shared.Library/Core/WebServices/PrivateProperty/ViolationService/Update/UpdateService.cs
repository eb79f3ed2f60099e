/*
 * Picks the RangerViolationService base and sets MethodUrlSegment to the "update" operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
    public class UpdateService : RangerViolationService
    {
        protected const string METHOD_URL_SEGMENT = "update";

        public UpdateService()
        {
            Logger.Trace("[UpdateService:UpdateService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
