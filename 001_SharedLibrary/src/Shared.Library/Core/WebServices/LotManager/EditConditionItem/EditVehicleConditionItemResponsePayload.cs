/*
 * Response payload for the condition-item edit. Items reuses ConditionDataObject from the
 * ListCondition namespace, and the constructor leaves the list null unless it is filled.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager.ListCondition;
using BririDex.Shared.Core.Diagnostics;
using System.Collections.Generic;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditConditionItem
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionItemResponsePayload : RangerResponsePayload
	{
		public List<ConditionDataObject> Items { get; set; }

		public EditVehicleConditionItemResponsePayload()
		{
			Logger.Trace("[EditVehicleConditionItemResponsePayload:EditVehicleConditionItemResponsePayload]");
		}
	}
}
