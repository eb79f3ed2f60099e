/*
 * Request for the inventory-check save call. The payload is public only through
 * saveInventoryCheckRequest, because the base Payload getter is protected.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck
{
    public class SaveInventoryCheckRequest : RangerRequest<SaveInventoryCheckRequestPayload>
    {

        public SaveInventoryCheckRequest() : base()
        {
            Logger.Trace("[SaveInventoryCheckRequest:SaveInventoryCheckRequest]");
        }

        //
        // Properties
        //
        public SaveInventoryCheckRequestPayload saveInventoryCheckRequest => Payload;
    }
}
