/*
 * Typed response for saving a document reference, whose payload is a
 * SaveDocumentReferenceResponsePayload.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
    public class SaveDocumentReferenceResponse : RangerResponse<SaveDocumentReferenceResponsePayload>
    {
		public SaveDocumentReferenceResponse()
		{
            Logger.Trace("[SaveDocumentReferenceResponse:SaveDocumentReferenceResponse]");
		}
    }
}
