/*
 * Holds the fields sent when editing one vehicle condition item. The session and job ids are
 * numbers, while the item ID, section, damage level and notes are strings, each with a camel-case
 * JSON name.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditConditionItem
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionItemRequestPayload : RangerRequestPayload
	{
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		/// <summary>
		/// ID is a string, not a long. Ignore drops only null strings and zero longs, so a new
		/// payload still sends "ID": "", "damageLevel": "" and "jobID": -1.
		/// </summary>
		[JsonProperty(PropertyName = "ID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string ID { get; set; }

		[JsonProperty(PropertyName = "section", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Section { get; set; }

		[JsonProperty(PropertyName = "damageLevel", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string DamageLevel { get; set; }

		[JsonProperty(PropertyName = "notes", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Notes { get; set; }

		public EditVehicleConditionItemRequestPayload()
		{
			Logger.Trace("[EditVehicleConditionItemRequestPayload:EditVehicleConditionItemRequestPayload]");

			SessionID = -1;
			JobID = -1;
			ID = "";
			Section = "";
			DamageLevel = "";
			Notes = "";
		}
	}
}
