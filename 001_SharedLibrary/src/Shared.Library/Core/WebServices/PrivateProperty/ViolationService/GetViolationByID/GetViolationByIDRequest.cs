/*
 * Typed request for fetching a violation by ID; req returns the inherited Payload as a
 * GetViolationByIDRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
    public class GetViolationByIDRequest : RangerRequest<GetViolationByIDRequestPayload>
    {
		public GetViolationByIDRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public GetViolationByIDRequest()
        {
            Logger.Trace("[GetViolationByIDRequest:GetViolationByIDRequest]");
		}
    }
}
