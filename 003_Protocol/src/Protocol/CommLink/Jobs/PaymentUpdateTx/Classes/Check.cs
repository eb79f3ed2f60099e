/*
 * Holds a check's number and memo as text. Neither has a default, so a null value is left out of
 * the XML.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "check")]
  public class Check
  {
    [XmlElement(ElementName = "number")]
    public string Number { get; set; }

    [XmlElement(ElementName = "memo")]
    public string Memo { get; set; }
  }
}
