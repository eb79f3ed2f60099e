/*
 * Holds row, slot, name and barcode text for the lot section of a status update. None has a
 * default, so null fields are omitted from the lot element.
 */
using System;
using System.Xml.Serialization;


namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "lot")]
  public class Lot
  {
    [XmlElement(ElementName = "row")]
    public string Row { get; set; }

    [XmlElement(ElementName = "slot")]
    public string Slot { get; set; }

    [XmlElement(ElementName = "name")]
    public string Name { get; set; }

    [XmlElement(ElementName = "barcode")]
    public string Barcode { get; set; }
  }
}
