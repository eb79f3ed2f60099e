using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck
{
    /// <summary>
    /// SaveInventoryCheckResponse payload class.
    /// </summary>
    public class SaveInventoryCheckResponsePayload : RangerResponsePayload
    {
        /// <summary>
        /// ID of the newly updated or created Inventory Check object.
        /// </summary>
        public long ID { get; set; }

        /// <summary>
        /// Main Constructor.
        /// </summary>
        public SaveInventoryCheckResponsePayload()
            : base()
        {
            Logger.Trace("[SaveInventoryCheckResponsePayload:SaveInventoryCheckResponsePayload]");

            ID = -1;
        }
    }

    /// <summary>
    /// SaveInventoryCheck service definition.
    /// </summary>
    public class SaveInventoryCheckService : RangerService
    {
        protected const string SERVICE_URL_SEGMENT = "saveInventoryCheck";

        /// <summary>
        /// Main Constructor.
        /// </summary>
        /// <param name="oRequest"></param>
        public SaveInventoryCheckService(SaveInventoryCheckRequest oRequest)
            : base(BASE_URL, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[SaveInventoryCheckService:SaveInventoryCheckService]");
        }
    }
}
