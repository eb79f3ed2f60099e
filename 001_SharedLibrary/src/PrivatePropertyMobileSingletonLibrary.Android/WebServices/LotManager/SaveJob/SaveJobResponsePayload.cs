/*
 * Payload returned by the job save call, carrying the job identifier. JobID starts at -1, so it
 * keeps that value if the response omits the field.
 */
using System.Net.Mime;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveJob
{

    public class SaveJobResponsePayload : RangerResponsePayload
    {
        //
        // Construction
        //
        public SaveJobResponsePayload() : base()
        {
            Logger.Trace("[SaveJobResponsePayload:SaveJobResponsePayload]");
            //
            // Initialize
            //
            JobID = -1;
        }

        //
        // Properties
        //
        public long JobID { get; set; }
    }
}
