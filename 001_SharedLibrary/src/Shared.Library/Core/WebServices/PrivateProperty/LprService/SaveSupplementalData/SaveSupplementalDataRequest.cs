/*
 * Typed request for saving supplemental LPR data; req returns the inherited Payload as a
 * SaveSupplementalDataRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataRequest : RangerRequest<SaveSupplementalDataRequestPayload>
    {
		public SaveSupplementalDataRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public SaveSupplementalDataRequest()
        {
            Logger.Trace("[SaveSupplementalDataRequest:SaveSupplementalDataRequest]");
		}
    }
}
