/*
 * Typed request for saving a document reference; req returns the inherited Payload as a
 * SaveDocumentReferenceRequestPayload, so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
    public class SaveDocumentReferenceRequest : RangerRequest<SaveDocumentReferenceRequestPayload>
    {
		public SaveDocumentReferenceRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public SaveDocumentReferenceRequest()
        {
            Logger.Trace("[SaveDocumentReferenceRequest:SaveDocumentReferenceRequest]");
		}
    }
}
