/*
 * Returns the lookup result as a list of ViolationDataObject, even though the request gives one
 * ID. The list stays null unless the response fills it.
 */
using System.Collections.Generic;

using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
    public class GetViolationByIDResponsePayload : RangerResponsePayload
    {
        public List<ViolationDataObject> Violations { get; set; }

        public GetViolationByIDResponsePayload()
        {
            Logger.Trace("[GetViolationByIDResponsePayload:GetViolationByIDResponsePayload]");
        }
    }
}
