/*
 * Wraps an EditVehicleConditionItemRequestPayload. The editVehicleConditionItemRequest property
 * only re-exposes the inherited Payload, so serialization by property name nests the payload under
 * that key.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditConditionItem
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionItemRequest : RangerRequest<EditVehicleConditionItemRequestPayload>
	{
		public EditVehicleConditionItemRequestPayload editVehicleConditionItemRequest { get => Payload; }

		public EditVehicleConditionItemRequest()
		{
			Logger.Trace("[EditVehicleConditionItemRequest:EditVehicleConditionItemRequest]");
		}
	}
}
