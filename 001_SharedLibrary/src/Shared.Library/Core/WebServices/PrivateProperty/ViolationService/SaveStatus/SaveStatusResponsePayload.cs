/*
 * Returns a ViolationContextDataObject and a list of display strings. Both stay null unless the
 * response fills them, so readers must check before using them.
 */
using System.Collections.Generic;

using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
    public class SaveStatusResponsePayload : RangerResponsePayload
    {
        public ViolationContextDataObject Context { get; set; }
        public List<string> Display { get; set; }

        public SaveStatusResponsePayload()
        {
            Logger.Trace("[SaveStatusResponsePayload:SaveStatusResponsePayload]");
        }
    }
}
