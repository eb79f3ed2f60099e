/*
 * Typed request for saving a violation status; req returns the inherited Payload as a
 * SaveStatusRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
    public class SaveStatusRequest : RangerRequest<SaveStatusRequestPayload>
    {
		public SaveStatusRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public SaveStatusRequest()
        {
            Logger.Trace("[SaveStatusRequest:SaveStatusRequest]");
		}
    }
}
