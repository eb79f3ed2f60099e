/*
 * Wraps a GetHoldRequestPayload. getHoldsRequest only re-exposes the inherited Payload, so
 * serialization by property name nests the payload under that key.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetHold
{
	///////////////////////////////////////////////////////////////////////////
	public class GetHoldRequest : RangerRequest<GetHoldRequestPayload>
	{
		public GetHoldRequestPayload getHoldsRequest { get => Payload; }

		public GetHoldRequest()
		{
			Logger.Trace("[GetHoldRequest:GetHoldRequest]");
		}
	}
}
