/*
 * Response payload for the condition-summary edit. It declares no fields of its own, so it carries
 * only what RangerResponsePayload defines.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditVehicleConditionSummary
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionSummaryResponsePayload : RangerResponsePayload
	{
		public EditVehicleConditionSummaryResponsePayload()
		{
			Logger.Trace("[EditVehicleConditionSummaryResponsePayload:EditVehicleConditionSummaryResponsePayload]");
		}
	}
}
