/*
 * Typed response for saving supplemental LPR data, whose payload is a
 * SaveSupplementalDataResponsePayload.
 */
using QuameFen.Shared.Core.WebServices.Common;

using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataResponse : RangerResponse<SaveSupplementalDataResponsePayload>
    {
        public SaveSupplementalDataResponse()
        {
            Logger.Trace("[SaveSupplementalDataResponse:SaveSupplementalDataResponse]");
        }
    }
}
