/*
 * Holds the vehicle condition summary sent for a job: an assessment-complete flag, a drivable
 * type, an overall damage level and comments, plus the session and job ids.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.EditVehicleConditionSummary
{
	///////////////////////////////////////////////////////////////////////////
	public class EditVehicleConditionSummaryRequestPayload : RangerRequestPayload
	{
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		/// <summary>
		/// Ignore omits any value equal to its type default. A false DetailedAssessmentCompleteFlag
		/// and an OverallDamageLevel of 0, which are also the constructor's starting values, are
		/// not sent at all, while the -1 ids and empty strings are.
		/// </summary>
		[JsonProperty(PropertyName = "detailedAssessmentCompleteFlag", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public bool DetailedAssessmentCompleteFlag { get; set; }

		[JsonProperty(PropertyName = "drivableType", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string DrivableType { get; set; }

		[JsonProperty(PropertyName = "overallDamageLevel", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long OverallDamageLevel { get; set; }

		[JsonProperty(PropertyName = "comments", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Comments { get; set; }

		public EditVehicleConditionSummaryRequestPayload()
		{
			Logger.Trace("[EditVehicleConditionSummaryRequestPayload:EditVehicleConditionSummaryRequestPayload]");

			SessionID = -1;
			JobID = -1;
			DetailedAssessmentCompleteFlag = false;
			DrivableType = "";
			// A level of 0 and a level never set look the same on the wire, since both are left
			// out.
			OverallDamageLevel = 0;
			Comments = "";
		}
	}
}
