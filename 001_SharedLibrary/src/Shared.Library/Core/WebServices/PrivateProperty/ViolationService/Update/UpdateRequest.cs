/*
 * Typed request for updating a violation's details; req returns the inherited Payload as an
 * UpdateRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Update
{
    public class UpdateRequest : RangerRequest<UpdateRequestPayload>
    {
		public UpdateRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public UpdateRequest()
		{
            Logger.Trace("[UpdateRequest:UpdateRequest]");
		}
    }
}
