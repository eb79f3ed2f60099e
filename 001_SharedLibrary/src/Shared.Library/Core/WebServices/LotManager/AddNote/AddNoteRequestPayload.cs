/*
 * Holds the fields sent when saving a job note, each mapped to a camel-case JSON name.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	///////////////////////////////////////////////////////////////////////////
	public class AddNoteRequestPayload : RangerRequestPayload
	{
		/// <summary>
		/// DefaultValueHandling.Ignore drops a value only when it equals the type default, which is
		/// 0 for long and null for string. The constructor's -1 ids and empty strings are therefore
		/// still written, for example "jobID": -1.
		/// </summary>
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }
		
		[JsonProperty(PropertyName = "ID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long ID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		[JsonProperty(PropertyName = "noteType", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string NoteType { get; set; }

		[JsonProperty(PropertyName = "noteText", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string NoteText { get; set; }

		public AddNoteRequestPayload()
		{
			Logger.Trace("[AddNotePayload:AddNoteRequestPayload]");

			SessionID = -1;
			JobID = -1;
			ID = -1;
			// NoteType starts as the literal "DMJI" and is sent unless the caller overwrites it.
			NoteType = "DMJI";
			NoteText = "";
		}
	}
}
