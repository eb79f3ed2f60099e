/*
 * Typed response for the note-saving call. It binds the base response to AddNoteResponsePayload
 * and adds only a trace log.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	///////////////////////////////////////////////////////////////////////////
	public class AddNoteResponse : RangerResponse<AddNoteResponsePayload>
	{
		public AddNoteResponse()
		{
			Logger.Trace("[AddNoteResponse:AddNoteResponse]");
		}
	}
}
