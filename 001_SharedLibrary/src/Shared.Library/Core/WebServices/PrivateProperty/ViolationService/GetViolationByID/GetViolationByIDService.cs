/*
 * Picks the RangerViolationService base and sets MethodUrlSegment to the "getViolationByID"
 * operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
    public class GetViolationByIDService: RangerViolationService
    {
        protected const string METHOD_URL_SEGMENT = "getViolationByID";

        public GetViolationByIDService()
        {
            Logger.Trace("[GetViolationByIDService:GetViolationByIDService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
