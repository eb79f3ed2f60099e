/*
 * Request for fetching patrol jobs by identifier. req is the public property that exposes the
 * payload, whose base getter is protected.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;


namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDRequest : RangerRequest<GetByIDRequestPayload>
    {
        public GetByIDRequest() : base()
        {
            Logger.Trace("[GetByIDRequest:GetByIDRequest]");
        }
        public GetByIDRequestPayload req { get { return Payload; } }
    }
}
