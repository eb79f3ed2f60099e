using System;
using System.Collections.Generic;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListInventoryChecks
{
    /// <summary>
    /// Class to represent a single InventoryCheck record.
    /// </summary>
    public class InventoryCheckDataObject : BaseJsonObject
    {
        /// <summary>
        /// The InventoryCheck ID.
        /// </summary>
        public Int64 ID { get; set; }

        /// <summary>
        /// The current company ID.
        /// </summary>
        public Int64 CompanyID { get; set; }

        /// <summary>
        /// Description of the InventoryCheck.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Username of the individual who created it.
        /// </summary>
        public string CreatedUsername { get; set; }

        /// <summary>
        /// Date the InventoryCheck was created.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Username of the individual who closed it.
        /// </summary>
        public string ClosedUsername { get; set; }

        /// <summary>
        /// Date the InventoryCheck was closed.
        /// </summary>
        public DateTime ClosedDate { get; set; }

        /// <summary>
        /// Flag indicating whether the InventoryCheck has been deleted.
        /// </summary>
        public Boolean IsDeleted { get; set; }

        /// <summary>
        /// Collection of associated InventoryCheckLot records.
        /// </summary>
        public List<InventoryCheckLotDataObject> Lots { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public InventoryCheckDataObject()
            : base()
        {
            Logger.Trace("[InventoryCheckDataObject:InventoryCheckDataObject]");

            ID = -1;
            CompanyID = -1;
            Description = "";
            CreatedUsername = "";
            CreatedDate = DateTime.MinValue;
            ClosedUsername = "";
            ClosedDate = DateTime.MinValue;
            IsDeleted = false;
            Lots = null;
        }
    }

    public class InventoryCheckLotDataObject : BaseJsonObject
    {
        /// <summary>
        /// The lot ID.
        /// </summary>
        public Int64 ID { get; set; }

        /// <summary>
        /// The description of the lot.
        /// </summary>
        public string Description { get; set; }

        public InventoryCheckLotDataObject()
            : base()
        {
            Logger.Trace("[InventoryCheckLotDataObject:InventoryCheckLotDataObject]");

            ID = -1;
            Description = "";
        }
    }

    /// <summary>
    /// ListInventoryChecks request class
    /// </summary>
    public class ListInventoryChecksRequest : RangerRequest<ListInventoryChecksRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public ListInventoryChecksRequestPayload listInventoryChecksRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryChecksRequest()
            : base()
        {
            Logger.Trace("[ListInventoryChecksRequest:ListInventoryChecksRequest]");
        }
    }

    /// <summary>
    /// ListInventoryChecks request payload
    /// </summary>
    public class ListInventoryChecksRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// Flag indicating whether to include the now inactive InventoryCheck records.  
        /// If false, only active records are returned.  If true, both active and inactive records are returned.
        /// </summary>
        public Boolean IncludeHistory { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryChecksRequestPayload()
            : base()
        {
            Logger.Trace("[ListInventoryChecksRequestPayload:ListInventoryChecksRequestPayload]");

            SessionID = -1;
            IncludeHistory = false;
        }
    }

    /// <summary>
    /// ListInventoryChecks response
    /// </summary>
    public class ListInventoryChecksResponse : RangerResponse<ListInventoryChecksResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryChecksResponse()
            : base()
        {
            Logger.Trace("[ListInventoryChecksResponse:ListInventoryChecksResponse]");
        }
    }

    /// <summary>
    /// ListInventoryChecks response payload
    /// </summary>
    public class ListInventoryChecksResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Collection of InventoryCheck records.
        /// </summary>
        public List<InventoryCheckDataObject> InventoryChecks { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListInventoryChecksResponsePayload()
            : base()
        {
            Logger.Trace("[ListInventoryChecksResponsePayload:ListInventoryChecksResponsePayload]");
        }
    }

    /// <summary>
    /// ListInventoryChecks service definition.
    /// </summary>
    public class ListInventoryChecksService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "listInventoryChecks";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public ListInventoryChecksService(ListInventoryChecksRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ListInventoryChecksService:ListInventoryChecksService]");
        }
    }
}
