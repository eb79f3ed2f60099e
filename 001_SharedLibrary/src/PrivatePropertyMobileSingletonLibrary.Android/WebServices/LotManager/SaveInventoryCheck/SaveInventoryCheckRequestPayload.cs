/*
 * Describes one inventory check to save: its session, optional identifier, text, dates, deletion
 * flag and lots.
 */
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveInventoryCheck
{
    public class SaveInventoryCheckRequestPayload : RangerRequestPayload
    {

        public SaveInventoryCheckRequestPayload() : base()
        {
            Logger.Trace("[SaveInventoryCheckRequestPayload:SaveInventoryCheckRequestPayload]");
            //
            // Initialize
            //
            SessionID = -1;
            // ID is nullable and starts null, unlike the -1 defaults used for other identifiers,
            // so a missing identifier can be told apart from any number.
            ID = null;
            Description = "";
            CreatedDate = "";
            ClosedDate = "";
            IsDeleted = false;
            // Lots starts as an empty list, so callers can add items without checking for null.
            Lots = new List<LotDataObject>();
        }

        //
        // Properties
        //
        public long SessionID { get; set; }
        public long? ID { get; set; }
        public string Description { get; set; }
        public string CreatedDate { get; set; }
        public string ClosedDate { get; set; }
        public bool IsDeleted { get; set; }

        public List<LotDataObject> Lots { get; set; }
    }
}
