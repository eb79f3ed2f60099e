/*
 * Records one vehicle found during an inventory check: the session, check, job and lot it belongs
 * to, its row and slot, when it was recorded and where.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheckVehicle
{
    public class SaveInventoryCheckVehicleRequestPayload : RangerRequestPayload
    {

        public SaveInventoryCheckVehicleRequestPayload() : base()
        {
            Logger.Trace("[SaveInventoryCheckVehicleRequestPayload:SaveInventoryCheckVehicleRequestPayload]");
            //
            // Initialize
            //
            SessionID = -1;
            // Identifiers default to -1 and strings to empty, so no field starts out null.
            InventoryCheckID = -1;
            JobID = -1;
            LotID = -1;
            LotRow = "";
            LotSlot = "";
            CreatedDate = "";
            // Position and time are plain strings, the same form GPSDataObject produces, so its
            // values can be copied straight across.
            Latitude = "";
            Longitude= "";
            GpsTime = "";
        }

        //
        // Properties
        //
        public long SessionID { get; set; }
        public long InventoryCheckID { get; set; }
        public long JobID { get; set; }
        public long LotID { get; set; }             // LotID <- unprotect(verify lotInstanceID) "check lot specific inventory"
        public string LotRow { get; set; }
        public string LotSlot { get; set; }
        public string CreatedDate { get; set; }             // date/time
        public string Latitude { get; set; }
        public string Longitude { get; set; }
        public string GpsTime { get; set; }
    }
}
