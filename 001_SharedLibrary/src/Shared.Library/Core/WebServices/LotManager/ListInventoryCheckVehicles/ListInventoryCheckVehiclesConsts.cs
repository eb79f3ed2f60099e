using System;
using System.Collections.Generic;
using System.Linq;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryCheckVehicles
{
    /// <summary>
    /// Class to represent a single Vehicle scan record from an InventoryCheck.
    /// </summary>
    public class InventoryCheckVehicleDataObject : BaseJsonObject
    {
        /// <summary>
        /// The ID of the parent InventoryCheck object.
        /// </summary>
        public Int64 InventoryCheckID { get; set; }

        /// <summary>
        /// The job ID of the scanned vehicle.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// The lot ID of where the vehicle was last scanned.
        /// </summary>
        public Int64 LotID { get; set; }

        /// <summary>
        /// The row where the vehicle was last scanned.
        /// </summary>
        public string LotRow { get; set; }

        /// <summary>
        /// The slot where the vehicle was last scanned.
        /// </summary>
        public string LotSlot { get; set; }

        /// <summary>
        /// The username of the individual who scanned it.
        /// </summary>
        public string CreatedUsername { get; set; }
        
        /// <summary>
        /// The date and time the vehicle was scanned.
        /// </summary>
        public string CreatedDate { get; set; }

        /// <summary>
        /// The last known latitude of the vehicle.
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// The last known longitude of the vehicle.
        /// </summary>
        public string Longitude { get; set; }

        /// <summary>
        /// The GPS time of the last known geocode.
        /// </summary>
        public string GpsTime { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public InventoryCheckVehicleDataObject() : base()
        {
            Logger.Trace("[InventoryCheckVehicleDataObject:InventoryCheckVehicleDataObject]");

            InventoryCheckID = -1;
            JobID = -1;
            LotID = -1;
            LotRow = "";
            LotSlot = "";
            CreatedUsername = "";
            Latitude = "";
            Longitude = "";
            GpsTime = "";
        }
    }

    /// <summary>
    /// ListInventoryCheckVehicles request class
    /// </summary>
    public class ListInventoryCheckVehiclesRequest : RangerRequest<ListInventoryCheckVehiclesRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public ListInventoryCheckVehiclesRequestPayload listInventoryCheckVehiclesRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryCheckVehiclesRequest()
            : base()
        {
            Logger.Trace("[ListInventoryCheckVehiclesRequest:ListInventoryCheckVehiclesRequest]");
        }
    }

    /// <summary>
    /// ListInventoryCheckVehicles request payload
    /// </summary>
    public class ListInventoryCheckVehiclesRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// ID of an InventoryCheck that includes the desired scan records.
        /// </summary>
        public Int64 InventoryCheckID { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryCheckVehiclesRequestPayload()
            : base()
        {
            Logger.Trace("[ListInventoryCheckVehiclesRequestPayload:ListInventoryCheckVehiclesRequestPayload]");

            SessionID = -1;
            InventoryCheckID = -1;
        }
    }

    /// <summary>
    /// ListInventoryCheckVehicles response
    /// </summary>
    public class ListInventoryCheckVehiclesResponse : RangerResponse<ListInventoryCheckVehiclesResponsePayload>
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryCheckVehiclesResponse()
            : base()
        {
            Logger.Trace("[ListInventoryCheckVehiclesResponse:ListInventoryCheckVehiclesResponse]");
        }
    }

    /// <summary>
    /// ListInventoryCheckVehicles response payload
    /// </summary>
    public class ListInventoryCheckVehiclesResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Collection of matching InventoryCheckVehicle records.
        /// </summary>
        public List<InventoryCheckVehicleDataObject> InventoryCheckVehicles { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryCheckVehiclesResponsePayload()
            : base()
        {
            Logger.Trace("[ListInventoryCheckVehiclesResponsePayload:ListInventoryCheckVehiclesResponsePayload]");
        }
    }

    /// <summary>
    /// ListInventoryCheckVehicles service definition.
    /// </summary>
    public class ListInventoryCheckVehiclesService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "listInventoryCheckVehicles";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public ListInventoryCheckVehiclesService(ListInventoryCheckVehiclesRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ListInventoryCheckVehiclesService:ListInventoryCheckVehiclesService]");
        }
    }
}
