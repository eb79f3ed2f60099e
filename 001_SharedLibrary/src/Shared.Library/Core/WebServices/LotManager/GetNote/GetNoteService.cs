/*
 * Service for the note list. The constructor hands the shared base address, the segment "getNotes"
 * and a GetNoteRequest to the RangerService base, and adds nothing beyond a trace log.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetNote
{
	///////////////////////////////////////////////////////////////////////////
	[SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0")]
	public class GetNoteService : RangerService
	{
		protected const String SERVICE_URL_SEGMENT = "getNotes";

		public GetNoteService(GetNoteRequest oRequest) : base("https://test.lotservices.example/trackerws/lotmasterservice.asmx/", SERVICE_URL_SEGMENT, oRequest)
		{
			Logger.Trace("[GetNoteService:GetNoteService]");
		}
	}
}
