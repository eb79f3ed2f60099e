/*
 * Typed response for the discharge call. It binds the base response to DischargeResponsePayload
 * and only logs.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
	///////////////////////////////////////////////////////////////////////////
	public class DischargeResponse : RangerResponse<DischargeResponsePayload>
	{
		public DischargeResponse()
		{
			Logger.Trace("[DischargeResponse:DischargeResponse]");
		}
	}
}
