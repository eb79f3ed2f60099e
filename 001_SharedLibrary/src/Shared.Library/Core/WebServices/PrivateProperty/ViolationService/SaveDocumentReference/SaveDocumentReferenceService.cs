/*
 * Picks the RangerViolationService base and sets MethodUrlSegment to the "saveDocumentReference"
 * operation name.
 */
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
    public class SaveDocumentReferenceService: RangerViolationService
    {
        protected const string METHOD_URL_SEGMENT = "saveDocumentReference";

        public SaveDocumentReferenceService()
        {
            Logger.Trace("[SaveDocumentReferenceService:SaveDocumentReferenceService]");
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
