/*
 * Maps a five-part address to droppedAddress XML. Unlike the owner address types, no field has a
 * default, so unset parts stay null and are left out when written.
 */
using System;
using System.Xml.Serialization;



namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "droppedAddress")]
  public class DroppedAddress
  {
    [XmlElement(ElementName = "addr1")]
    public string Addr1 { get; set; }

    [XmlElement(ElementName = "addr2")]
    public string Addr2 { get; set; }

    [XmlElement(ElementName = "city")]
    public string City { get; set; }

    [XmlElement(ElementName = "state")]
    public string State { get; set; }

    [XmlElement(ElementName = "zip")]
    public string Zip { get; set; }
  }
}
