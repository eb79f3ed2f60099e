/*
 * Typed response for the hold list. It binds the base response to GetHoldResponsePayload and only
 * logs.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetHold
{
	///////////////////////////////////////////////////////////////////////////
	public class GetHoldResponse : RangerResponse<GetHoldResponsePayload>
	{
		public GetHoldResponse()
		{
			Logger.Trace("[GetHoldResponse:GetHoldResponse]");
		}
	}
}
