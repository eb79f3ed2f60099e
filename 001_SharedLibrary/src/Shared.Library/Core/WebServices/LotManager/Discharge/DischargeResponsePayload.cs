/*
 * Response payload for the discharge call. It declares no fields, so it carries only what
 * RangerResponsePayload defines.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
	///////////////////////////////////////////////////////////////////////////
	public class DischargeResponsePayload : RangerResponsePayload
	{
		public DischargeResponsePayload()
		{
			Logger.Trace("[DischargeResponsePayload:DischargeResponsePayload]");
		}
	}
}
