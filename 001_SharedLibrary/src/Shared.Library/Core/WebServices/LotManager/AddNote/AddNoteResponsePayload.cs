/*
 * Response payload for the note-saving call. Its Items list holds AddNoteDataObject entries, and
 * the constructor leaves the list null unless it is filled.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using System.Collections.Generic;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	///////////////////////////////////////////////////////////////////////////
	public class AddNoteResponsePayload : RangerResponsePayload
	{
		public List<AddNoteDataObject> Items { get; set; }

		public AddNoteResponsePayload()
		{
			Logger.Trace("[AddNoteResponsePayload:AddNoteResponsePayload]");
		}
	}
}
