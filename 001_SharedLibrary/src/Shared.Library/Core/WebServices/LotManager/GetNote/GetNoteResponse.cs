/*
 * Response payload for the note list. Items holds NoteDataObject entries, and the constructor
 * leaves the list null.
 */
using System.Collections.Generic;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetNote
{
	///////////////////////////////////////////////////////////////////////////
	public class GetNoteResponsePayload : RangerResponsePayload
	{
		public List<NoteDataObject> Items { get; set; }

		public GetNoteResponsePayload()
		{
			Logger.Trace("[GetNoteResponsePayload:GetNoteResponsePayload]");
		}
	}
}
