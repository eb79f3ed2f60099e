/*
 * Maps the alert element to five text fields. Each field starts as an empty string, so a
 * serialized alert always carries every child element even when unset, and values pass through
 * unparsed.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="alert")]
    public class Alert
    {
        [XmlElement(ElementName="new")] public string New { get; set; } = String.Empty;
        [XmlElement(ElementName="updateLocation")] public string UpdateLocation { get; set; } = String.Empty;
        [XmlElement(ElementName="updateOther")] public string UpdateOther { get; set; } = String.Empty;
        [XmlElement(ElementName="cancel")] public string Cancel { get; set; } = String.Empty;

        [XmlElement(ElementName="pricing")]
        public string Pricing { get; set; } = String.Empty;

        public Alert() {}
    }
}
