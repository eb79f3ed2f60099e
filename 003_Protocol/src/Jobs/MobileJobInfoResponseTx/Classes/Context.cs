/*
 * Holds thread, message, session and assigner identifiers as text, each in its own child element
 * of context. Every property starts empty, so serialization writes all five elements instead of
 * leaving any out.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
  [Serializable(), XmlRoot(ElementName = "context")]
  public class Context
  {
    [XmlElement(ElementName = "threadId")]
    public string ThreadId { get; set; } = string.Empty;

    [XmlElement(ElementName = "messageId")]
    public string MessageId { get; set; } = string.Empty;

    [XmlElement(ElementName = "newSession")]
    public string NewSession { get; set; } = string.Empty;

    [XmlElement(ElementName = "oldSession")]
    public string OldSession { get; set; } = string.Empty;

    [XmlElement(ElementName = "assignedBy")]
    public string AssignedBy { get; set; } = string.Empty;
  }
}
