/*
 * Carries the ID of the violation to fetch, as a long that stays 0 until the caller sets it.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.GetViolationByID
{
    public class GetViolationByIDRequestPayload : RangerRequestPayload
    {
        public long ID { get; set; }

        public GetViolationByIDRequestPayload()
        {
            Logger.Trace("[GetViolationByIDRequestPayload:GetViolationByIDRequestPayload]");
        }
    }
}
