/*
 * Payload returned by the vehicle save call. It adds no fields, so only the inherited ErrorInfo
 * and __Type are read from it.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{

    public class SaveInventoryCheckVehicleResponsePayload : RangerResponsePayload
    {
        //
        // Construction
        //
        public SaveInventoryCheckVehicleResponsePayload() : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleResponsePayload:SaveInventoryCheckVehicleResponsePayload]");
        }
    }
}
