/*
 * Holds thread, session and pVer text for a status update. The empty-string defaults mean all
 * three elements are written even when unset.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot("context")]
  public class Context
  {
		public Context()
		{
		}

    [XmlElement(ElementName ="threadID")]
		public string ThreadID { get; set; } = string.Empty;

		[XmlElement(ElementName ="sessionID")]
		public string SessionID { get; set; } = string.Empty;

		[XmlElement(ElementName ="pVer")]
		public string PVer { get; set; } = string.Empty;
	}
}
