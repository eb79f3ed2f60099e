/*
 * Maps the advance element to three text fields. The number element is read into CheckNumber, and
 * each field starts empty, so all three elements are always written.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="advance")]
    public class Advance
    {
        [XmlElement(ElementName="amount")] public string Amount { get; set; } = String.Empty;
        [XmlElement(ElementName="name")] public string Name { get; set; } = String.Empty;
        [XmlElement(ElementName="number")] public string CheckNumber { get; set; } = String.Empty;

        public Advance() {}
    }
}
