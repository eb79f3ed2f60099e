/*
 * Holds the session, job and document-reference fields sent when recording a cloud document, each
 * mapped to a lower-case JSON name.
 */
using Newtonsoft.Json;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.CloudSave
{
	///////////////////////////////////////////////////////////////////////////
	public class CloudSaveRequestPayload : RangerRequestPayload
	{
		/// <summary>
		/// With DefaultValueHandling.Ignore, only a zero long or a null string is left out. The
		/// constructor's -1 ids and empty strings are not defaults, so a fresh payload sends every
		/// field, for example "path": "" and "jobID": -1.
		/// </summary>
		[JsonProperty(PropertyName = "sessionID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long SessionID { get; set; }

		[JsonProperty(PropertyName = "jobID", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public long JobID { get; set; }

		[JsonProperty(PropertyName = "source", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Source { get; set; }

		[JsonProperty(PropertyName = "path", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Path { get; set; }

		[JsonProperty(PropertyName = "description", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Description { get; set; }

		[JsonProperty(PropertyName = "label", DefaultValueHandling = DefaultValueHandling.Ignore)]
		public string Label { get; set; }

		public CloudSaveRequestPayload()
		{
			Logger.Trace("[EditVehicleConditionItemRequestPayload:EditVehicleConditionItemRequestPayload]");

			SessionID = -1;
			JobID = -1;
			Source = "";
			Path = "";
			Description = "";
			Label = "";
		}
	}
}
