/*
 * Typed response for the patrol job lookup. It binds RangerResponse to GetByIDResponsePayload so
 * the job list and ErrorInfo can be read.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDResponse : RangerResponse<GetByIDResponsePayload>
    {
        public GetByIDResponse() : base()
        {
            Logger.Trace("[GetByIDResponse:GetByIDResponse]");
        }
    }
}
