/*
 * Typed response for the violation lookup, whose payload is a GetViolationByIDResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
    public class GetViolationByIDResponse : RangerResponse<GetViolationByIDResponsePayload>
    {
        public GetViolationByIDResponse()
        {
            Logger.Trace("[GetViolationByIDResponse:GetViolationByIDResponse]");
        }
    }
}
