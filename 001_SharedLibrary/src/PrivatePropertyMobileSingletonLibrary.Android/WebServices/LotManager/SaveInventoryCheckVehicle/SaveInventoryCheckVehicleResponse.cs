/*
 * Typed response for the vehicle save call. It binds RangerResponse to
 * SaveInventoryCheckVehicleResponsePayload so ServiceInvoker can read its ErrorInfo.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{

    public class SaveInventoryCheckVehicleResponse : RangerResponse<SaveInventoryCheckVehicleResponsePayload>
    {
        //
        // Construction
        //
        public SaveInventoryCheckVehicleResponse() : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleResponse:SaveInventoryCheckVehicleResponse]");
        }
    }
}
