/*
 * Typed response for the inventory-check save. It adds nothing to RangerResponse, and its payload
 * is the SaveInventoryCheckResponsePayload type bound here.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck
{

    public class SaveInventoryCheckResponse : RangerResponse<SaveInventoryCheckResponsePayload>
    {
        //
        // Construction
        //
        public SaveInventoryCheckResponse() : base()
        {
            Logger.Trace("[SaveInventoryCheckResponse:SaveInventoryCheckResponse]");
        }
    }
}
