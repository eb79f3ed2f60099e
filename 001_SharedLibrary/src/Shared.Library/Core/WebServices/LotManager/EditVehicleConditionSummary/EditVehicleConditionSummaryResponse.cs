/*
 * Typed response for the condition-summary edit. It binds the base response to
 * EditVehicleConditionSummaryResponsePayload and adds only a trace log.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditVehicleConditionSummary
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionSummaryResponse : RangerResponse<EditVehicleConditionSummaryResponsePayload>
	{
		public EditVehicleConditionSummaryResponse()
		{
			Logger.Trace("[EditVehicleConditionSummaryResponse:EditVehicleConditionSummaryResponse]");
		}
	}
}
