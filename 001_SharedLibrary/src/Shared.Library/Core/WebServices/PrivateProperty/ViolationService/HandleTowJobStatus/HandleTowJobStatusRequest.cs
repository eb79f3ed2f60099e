/*
 * Typed request for reporting a tow job status; req returns the inherited Payload as a
 * HandleTowJobStatusRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.HandleTowJobStatus
{
    public class HandleTowJobStatusRequest : RangerRequest<HandleTowJobStatusRequestPayload>
    {
		public HandleTowJobStatusRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public HandleTowJobStatusRequest()
        {
            Logger.Trace("[HandleTowJobStatusRequest:HandleTowJobStatusRequest]");
		}
    }
}
