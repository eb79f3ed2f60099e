using System;
using System.Collections.Generic;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ListVehicleMakesAndModels
{
    /// <summary>
    /// ListVehicleMakesAndModels request class
    /// </summary>
    public class ListVehicleMakesAndModelsRequest : RangerRequest<ListVehicleMakesAndModelsRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public ListVehicleMakesAndModelsRequestPayload listVehicleMakesAndModelsRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListVehicleMakesAndModelsRequest()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsRequest:ListVehicleMakesAndModelsRequest]");
        }
    }

    /// <summary>
    /// ListVehicleMakesAndModels request payload
    /// </summary>
    public class ListVehicleMakesAndModelsRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListVehicleMakesAndModelsRequestPayload()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsRequestPayload:ListVehicleMakesAndModelsRequestPayload]");

            // Default Values.
            this.SessionID = -1;
        }
    }

    /// <summary>
    /// ListVehicleMakesAndModels response
    /// </summary>
    public class ListVehicleMakesAndModelsResponse : RangerResponse<ListVehicleMakesAndModelsResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListVehicleMakesAndModelsResponse()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsResponse:ListVehicleMakesAndModelsResponse]");
        }
    }

    /// <summary>
    /// ListVehicleMakesAndModels response payload
    /// </summary>
    public class ListVehicleMakesAndModelsResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// Collection of MakeAndModel pairs
        /// </summary>
        public List<MakeAndModelDataObject> MakesAndModels { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public ListVehicleMakesAndModelsResponsePayload()
            : base()
        {
            Logger.Trace("[ListVehicleMakesAndModelsResponsePayload:ListVehicleMakesAndModelsResponsePayload]");
        }
    }

    /// <summary>
    /// ListVehicleMakesAndModels service definition.
    /// </summary>
    public class ListVehicleMakesAndModelsService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "listVehicleMakesAndModels";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public ListVehicleMakesAndModelsService(ListVehicleMakesAndModelsRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ListVehicleMakesAndModelsService:ListVehicleMakesAndModelsService]");
        }
    }

    /// <summary>
    /// Class to represent a MakeAndModel value pair.
    /// </summary>
    public class MakeAndModelDataObject : BaseJsonObject 
    {
        /// <summary>
        /// Vehicle make name.
        /// </summary>
        public string Make { get; set; }

        /// <summary>
        /// Vehicle model name.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public MakeAndModelDataObject()
            : base()
        {
            this.Make = "";
            this.Model = "";
        }
    }
}
