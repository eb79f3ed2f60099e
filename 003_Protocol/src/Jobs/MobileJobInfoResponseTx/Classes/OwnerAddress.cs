/*
 * Maps a five-part postal address to ownerAddress XML, with every part kept as text. The
 * empty-string defaults make XmlSerializer write all five elements even when nothing is set, and
 * unset parts are never null after reading.
 */
using System;

using System.Xml.Serialization;


namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
  [Serializable(), XmlRoot(ElementName = "ownerAddress")]
  public class OwnerAddress
  {
    [XmlElement(ElementName = "addr1")]
    public string Addr1 { get; set; } = string.Empty;

    [XmlElement(ElementName = "addr2")]
    public string Addr2 { get; set; } = string.Empty;

    [XmlElement(ElementName = "city")]
    public string City { get; set; } = string.Empty;

    [XmlElement(ElementName = "state")]
    public string State { get; set; } = string.Empty;

    [XmlElement(ElementName = "zip")]
    public string Zip { get; set; } = string.Empty;
  }
}
