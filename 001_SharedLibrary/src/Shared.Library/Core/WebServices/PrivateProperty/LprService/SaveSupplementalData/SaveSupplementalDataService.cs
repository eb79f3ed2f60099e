/*
 * Picks the LPR-service base address through RangerLprService and sets MethodUrlSegment to the
 * "saveSupplementalData" operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.Common;
using  BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataService: RangerLprService
    {
        protected const string METHOD_URL_SEGMENT = "saveSupplementalData";

        public SaveSupplementalDataService()
        {
            Logger.Trace("[SaveSupplementalDataService:SaveSupplementalDataService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
