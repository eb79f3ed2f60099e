/*
 * Request for saving one vehicle entry in an inventory check. saveInventoryCheckVehicleRequest
 * makes the payload public because RangerRequest keeps the Payload getter protected.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    public class SaveInventoryCheckVehicleRequest : RangerRequest<SaveInventoryCheckVehicleRequestPayload>
    {

        public SaveInventoryCheckVehicleRequest() : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleRequest:SaveInventoryCheckVehicleRequest]");
        }

        //
        // Properties
        //
        public SaveInventoryCheckVehicleRequestPayload saveInventoryCheckVehicleRequest => Payload;
    }
}
