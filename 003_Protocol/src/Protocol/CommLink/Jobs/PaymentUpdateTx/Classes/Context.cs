/*
 * Carries thread, session and pVer text for a payment update. With no defaults, any property left
 * null is omitted from the context element.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "context")]
  public class Context
  {
    [XmlElement(ElementName = "threadID")]
    public string ThreadID { get; set; }

    [XmlElement(ElementName = "sessionID")]
    public string SessionID { get; set; }

    [XmlElement(ElementName = "pVer")]
    public string PVer { get; set; }
  }
}
