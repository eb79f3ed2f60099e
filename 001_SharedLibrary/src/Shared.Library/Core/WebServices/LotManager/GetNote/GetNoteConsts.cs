using System;

using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetNote
{
    /// <summary>
    /// GetNote request class
    /// </summary>
    public class GetNoteRequest : RangerRequest<GetNoteRequestPayload>
    {
        /// <summary>
        /// Strongly typed payload property.
        /// </summary>
        public GetNoteRequestPayload getNotesRequest { get { return this.Payload; } }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetNoteRequest()
            : base()
        {
            Logger.Trace("[GetNoteRequest:GetNoteRequest]");
        }
    }

    /// <summary>
    /// GetNote request payload
    /// </summary>
    public class GetNoteRequestPayload : RangerRequestPayload
    {
        /// <summary>
        /// LotMaster session ID.  If the session is valid it is extended; otherwise null is returned.
        /// </summary>
        public Int64 SessionID { get; set; }

        /// <summary>
        /// The vehicle job ID to retrieve notes for.
        /// </summary>
        public Int64 JobID { get; set; }

        /// <summary>
        /// The number of rows.  Normally set to "ALL".
        /// </summary>
        public string RowCount { get; set; }

        /// <summary>
        /// This value is not used.
        /// </summary>
        public string TypeFilter { get; set; }

        /// <summary>
        /// The excerpt length  (working: currently has no effect).
        /// </summary>
        public string ExcerptLength { get; set; }

        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetNoteRequestPayload()
            : base()
        {
            Logger.Trace("[GetNotePayload:GetNoteRequestPayload]");

            SessionID = -1;
            JobID = -1;
            RowCount = "ALL";
            TypeFilter = "";
            ExcerptLength = "";
        }
    }

    /// <summary>
    /// GetNote response
    /// </summary>
    public class GetNoteResponse : RangerResponse<GetNoteResponsePayload> 
    {
        /// <summary>
        /// Main Constructor
        /// </summary>
        public GetNoteResponse()
            : base()
        {
            Logger.Trace("[GetNoteResponse:GetNoteResponse]");
        }
    }
}
