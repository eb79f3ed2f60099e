/*
 * Typed response for the condition-item edit. It binds the base response to
 * EditVehicleConditionItemResponsePayload and only logs.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditConditionItem
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionItemResponse : RangerResponse<EditVehicleConditionItemResponsePayload>
	{
		public EditVehicleConditionItemResponse()
		{
			Logger.Trace("[EditVehicleConditionItemResponse:EditVehicleConditionItemResponse]");
		}
	}
}
