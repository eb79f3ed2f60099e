/*
 * Holds the single identifier to look up. It starts at 0 rather than the -1 default used by the
 * lot payloads.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDRequestPayload : RangerRequestPayload
    {
        public GetByIDRequestPayload() : base()
        {
            Logger.Trace("[GetByIDRequestPayload:GetByIDRequestPayload]");
            //
            // Initialize
            //
            ID = 0;
        }

        //
        // Properties
        //
        public long ID { get; set; }
    }
}
