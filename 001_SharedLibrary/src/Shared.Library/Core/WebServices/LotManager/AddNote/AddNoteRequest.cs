/*
 * Wraps an AddNoteRequestPayload. saveJobNoteRequest only re-exposes the inherited Payload, so
 * serialization by property name places the payload under that key.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	///////////////////////////////////////////////////////////////////////////
	public class AddNoteRequest : RangerRequest<AddNoteRequestPayload>
	{
		public AddNoteRequestPayload saveJobNoteRequest { get => Payload; }

		public AddNoteRequest()
		{
			Logger.Trace("[AddNoteRequest:AddNoteRequest]");
		}
	}
}
