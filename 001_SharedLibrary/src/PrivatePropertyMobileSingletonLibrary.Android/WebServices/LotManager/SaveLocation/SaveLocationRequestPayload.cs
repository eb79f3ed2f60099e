/*
 * Describes a location to save: the session, job, lot, row, slot, barcode, user and comment.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveLocation
{
    public class SaveLocationRequestPayload : RangerRequestPayload
    {

        public SaveLocationRequestPayload() : base()
        {
            Logger.Trace("[SaveLocationRequestPayload:SaveLocationRequestPayload]");
            //
            // Initialize
            //
            SessionID = -1;
            // JobID is numeric with a -1 default, while LotID is a string that defaults to empty,
            // so the two "unset" markers differ in type.
            JobID = -1;
            LotID = "";
            Row = "";
            Slot = "";
            Barcode = "";
            Username = "";
            Comment = "";
        }

        //
        // Properties
        //
        public long SessionID { get; set; }
        public long JobID { get; set; }
        public string LotID { get; set; }
        public string Row { get; set; }
        public string Slot { get; set; }
        public string Barcode { get; set; }
        public string Username { get; set; }
        public string Comment { get; set; }
    }
}
