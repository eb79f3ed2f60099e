/*
 * Holds the session, job and comment fields sent with a lot discharge request.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.Discharge
{
	///////////////////////////////////////////////////////////////////////////
	public class DischargeRequestPayload : RangerRequestPayload
	{
		/// <summary>
		/// Ignore skips only 0 and null here, so the -1 ids and empty comments are still sent. A
		/// caller who sets JobID to 0 would omit "jobID" entirely.
		/// </summary>
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		[JsonProperty(PropertyName = "comments", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Comments { get; set; }

		public DischargeRequestPayload()
		{
			Logger.Trace("[DischargeRequestPayload:DischargeRequestPayload]");

			SessionID = -1;
			JobID = -1;
			Comments = "";
		}
	}
}
