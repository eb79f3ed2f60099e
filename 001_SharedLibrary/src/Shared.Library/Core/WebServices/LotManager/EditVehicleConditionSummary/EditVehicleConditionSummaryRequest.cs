/*
 * Wraps an EditVehicleConditionSummaryRequestPayload. The editVehicleConditionSummaryRequest
 * property only re-exposes the inherited Payload, so serialization by property name places the
 * payload under that key.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditVehicleConditionSummary
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionSummaryRequest : RangerRequest<EditVehicleConditionSummaryRequestPayload>
	{
		public EditVehicleConditionSummaryRequestPayload editVehicleConditionSummaryRequest { get => Payload; }

		public EditVehicleConditionSummaryRequest()
		{
			Logger.Trace("[EditVehicleConditionSummaryRequest:EditVehicleConditionSummaryRequest]");
		}
	}
}
