/*
 * Response payload for the hold list. Items holds HoldDataObject entries, and the constructor
 * leaves the list null.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using System.Collections.Generic;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetHold
{
	///////////////////////////////////////////////////////////////////////////
	public class GetHoldResponsePayload : RangerResponsePayload
	{
		public List<HoldDataObject> Items { get; set; }

		public GetHoldResponsePayload()
		{
			Logger.Trace("[GetHoldResponsePayload:GetHoldResponsePayload]");
		}
	}
}
