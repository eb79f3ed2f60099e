/*
 * Describes one hold on a job as returned in the hold list. It records the account, type and
 * status, plus who created and released the hold with their names, badge numbers, comments,
 * usernames and timestamps.
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetHold
{
	///////////////////////////////////////////////////////////////////////////
	public class HoldDataObject : BaseJsonObject
	{
		/// <summary>
		/// No JsonProperty attributes are declared, so Newtonsoft matches these properties to JSON
		/// keys by name, ignoring case when reading.
		/// </summary>
		public Int64 ID { get; set; }
		
		public Int64 JobID { get; set; }

		public String AccountCode { get; set; }

		public String Type { get; set; }

		public String Status { get; set; }

		public String CreateName { get; set; }

		public String CreateBadgeNumber { get; set; }

		public String CreateComments { get; set; }

		public String ReleaseName { get; set; }

		public String ReleaseBadgeNumber { get; set; }

		public String ReleaseComments { get; set; }	

		public String LastModifiedBy { get; set; }

		/// <summary>
		/// Dates and timestamps, including the time-zone adjusted pair, stay raw strings, so
		/// nothing is parsed or converted here.
		/// </summary>
		public String LastModifiedDate { get; set; }

		public String CreateUsername { get; set; }

		public String CreateTimestamp { get; set; }

		public String ReleaseUsername { get; set; }

		public String ReleaseTimestamp { get; set; }

		public String CreateTimestampTzAdjusted { get; set; }

		public String ReleaseTimestampTzAdjusted { get; set; }

		public HoldDataObject()
		{		
			// These starting values remain for any key missing from the incoming JSON, so -1 ids
			// and empty strings appear where the server sent nothing.
			ID = -1;
			JobID = -1;
			AccountCode = "";
			Type = "";
			Status = "";
			CreateName = "";
			CreateBadgeNumber = "";
			CreateComments = "";
			ReleaseName = "";
			ReleaseBadgeNumber = "";
			ReleaseComments = "";
			LastModifiedBy = "";
			LastModifiedDate = "";
			CreateUsername = "";
			CreateTimestamp = "";
			ReleaseUsername = "";
			ReleaseTimestamp = "";
			CreateTimestampTzAdjusted = "";
			ReleaseTimestampTzAdjusted = "";
		}
	}
}
