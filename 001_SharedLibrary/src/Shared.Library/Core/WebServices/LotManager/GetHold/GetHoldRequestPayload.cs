/*
 * Holds the session id, job id and row count sent when asking for a job's holds.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetHold
{
	///////////////////////////////////////////////////////////////////////////
	public class GetHoldRequestPayload : RangerRequestPayload
	{
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		[JsonProperty(PropertyName = "rowCount", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string RowCount { get; set; }

		public GetHoldRequestPayload()
		{
			Logger.Trace("[GetHoldRequestPayload:GetHoldRequestPayload]");

			SessionID = -1;
			JobID = -1;
			// RowCount is a string, so its starting value can be the word "ALL". Since that value
			// is not null, Ignore sends it unless a caller sets it to null.
			RowCount = "ALL";
		}
	}
}
