/*
 * Carries one push-interval value as text, which XmlSerializer reads from or writes to a gps
 * element.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
  [Serializable(), XmlRoot(ElementName = "gps")]
  public class CallGPS
  {
    [XmlElement(ElementName = "enroutePushInterval")]
    public string EnroutePushInterval { get; set; } = string.Empty;

  }
}
