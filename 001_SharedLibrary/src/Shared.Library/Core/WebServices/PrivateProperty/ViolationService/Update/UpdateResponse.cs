/*
 * Typed response for the violation update call, whose payload is an UpdateResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
    public class UpdateResponse : RangerResponse<UpdateResponsePayload>
    {
        public UpdateResponse()
        {
            Logger.Trace("[UpdateResponse:UpdateResponse]");
        }
    }
}
