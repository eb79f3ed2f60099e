/*
 * Describes one note returned by the note list. Timestamp is read into a DateTime, while
 * TimestampTzAdjusted stays a plain string.
 */
using Newtonsoft.Json;
using BririDex.Shared.Core.WebServices;
using System;

namespace QuameFen.Shared.Core.WebServices.LotManager.GetNote
{
	///////////////////////////////////////////////////////////////////////////
	public class NoteDataObject : BaseJsonObject
	{
		public Int64 ID { get; set; }

		public String Type { get; set; }

		public String Text { get; set; }

		public String Username { get; set; }

		public String Fullname { get; set; }

		public DateTime Timestamp { get; set; }

		public String TimestampTzAdjusted { get; set; }

		public String Excerpt { get; set; }

		public NoteDataObject()
		{
			ID = -1;
			Type = "";
			Text = "";
			Username = "";
			Fullname = "";
			// DateTime.MinValue stays in place when the JSON carries no timestamp, which makes
			// such notes easy to tell apart.
			Timestamp = DateTime.MinValue;
			TimestampTzAdjusted = "";
			Excerpt = "";
		}
	}
}
