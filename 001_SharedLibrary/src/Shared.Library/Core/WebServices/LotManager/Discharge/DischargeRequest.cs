/*
 * Wraps a DischargeRequestPayload. dischargeRequest only re-exposes the inherited Payload, so
 * serialization by property name nests the payload under that key.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
	///////////////////////////////////////////////////////////////////////////
	public class DischargeRequest : RangerRequest<DischargeRequestPayload>
	{
		public DischargeRequestPayload dischargeRequest { get => Payload; }

		public DischargeRequest()
		{
			Logger.Trace("[DischargeRequest:DischargeRequest]");
		}
	}
}
