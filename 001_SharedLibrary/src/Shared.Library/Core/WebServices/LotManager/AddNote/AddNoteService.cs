/*
 * Service for the note-saving call. The constructor passes the request to RangerService along with
 * the segment "saveJobNote" and the same base address literal that every service in this set
 * repeats, so moving the endpoint means editing each one.
 */
using System.Diagnostics.CodeAnalysis;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.AddNote
{
	///////////////////////////////////////////////////////////////////////////
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
	public class AddNoteService : RangerService
	{
		protected const string SERVICE_URL_SEGMENT = "saveJobNote";

		public AddNoteService(AddNoteRequest oRequest) : base("https://test.lotservices.example/trackerws/lotmasterservice.asmx/", SERVICE_URL_SEGMENT, oRequest)
		{
			Logger.Trace("[AddNoteService:AddNoteService]");
		}
	}
}
