/*
 * Sets ServiceUrlSegment to the LPR-service base address; SaveSupplementalDataService builds on
 * this class and adds its own MethodUrlSegment.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.Common
{
    public class RangerLprService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT  = "https://test.service.example/pp/lprservice.asmx/";

        public RangerLprService()
        {
            Logger.Trace("[RangerLprService:RangerLprService]");
            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
