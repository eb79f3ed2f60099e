/*
 * Lookup result whose PatrolJobs list is not initialized, so it stays null when the response has
 * no such field. Callers should check it before iterating.
 */
using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDResponsePayload : RangerResponsePayload
    {
        public GetByIDResponsePayload() : base()
        {
            Logger.Trace("[GetByIDResponsePayload:GetByIDResponsePayload]");
        }
        public List<PatrolDataObject> PatrolJobs { get; set; }
    }

}
