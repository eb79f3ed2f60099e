/*
 * Service for the vehicle save call, whose URL parts are the lot base segment and
 * saveInventoryCheckVehicle. It takes its request through the constructor, so the request is
 * supplied when the service is created.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    public class SaveInventoryCheckVehicleService : RangerService
    {
        //
        // Class Constants
        //
        protected const string SERVICE_URL_SEGMENT = "saveInventoryCheckVehicle";

        //
        // Construction
        //
        public SaveInventoryCheckVehicleService(SaveInventoryCheckVehicleRequest oRequest) : base(LOT_MANAGEMENT_BASE_URL_SEGMENT, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[SaveInventoryCheckVehicleService:SaveInventoryCheckVehicleService]");
        }
    }
}
