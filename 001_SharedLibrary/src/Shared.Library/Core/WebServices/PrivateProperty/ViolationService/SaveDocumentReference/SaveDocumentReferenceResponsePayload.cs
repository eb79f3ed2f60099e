/*
 * Returns a ViolationContextDataObject and a list of display strings, the same two fields as
 * SaveStatusResponsePayload. Both stay null unless the response fills them.
 */
using System.Collections.Generic;

using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveDocumentReference
{
    public class SaveDocumentReferenceResponsePayload : RangerResponsePayload
    {
        public ViolationContextDataObject Context { get; set; }
        public List<string> Display { get; set; }

        public SaveDocumentReferenceResponsePayload()
        {
            Logger.Trace("[SaveDocumentReferenceResponsePayload:SaveDocumentReferenceResponsePayload]");
        }
    }
}
