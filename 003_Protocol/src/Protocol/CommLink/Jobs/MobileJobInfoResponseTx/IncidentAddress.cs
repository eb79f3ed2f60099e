/*
 * Maps the incidentAddress element. A timestamp is converted through a string shadow property, as
 * with Call's dateTime, and the address, position and contact details are kept as plain text. Text
 * fields start empty, so every element is written, and nothing is parsed or checked here.
 */
using System;
using System.Xml.Serialization;
using QuameFen.Shared.Common.Conversions;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="incidentAddress")]
    public class IncidentAddress
    {
        [XmlIgnore] public DateTime? Timestamp { get; set; }
        /// <summary>
        /// Timestamp is ignored by the serializer and travels through this string. A value is
        /// written in the sortable "s" format without fractions or offset. A null Timestamp becomes
        /// an empty element, because an empty nullable's ToString returns an empty string. Reading
        /// hands the text to ConvertToType.
        /// </summary>
        [XmlElement(ElementName="timestamp")]
        public string TimestampAsString
        {
            get => Timestamp.HasValue ? Timestamp.Value.ToString("s") : Timestamp.ToString();
            set => Timestamp = value.ConvertToType<DateTime?>();
        }

        [XmlElement(ElementName="addr1")] public string Addr1 { get; set; } = String.Empty;
        [XmlElement(ElementName="addr2")] public string Addr2 { get; set; } = String.Empty;
        [XmlElement(ElementName="city")] public string City { get; set; } = String.Empty;
        [XmlElement(ElementName="state")] public string State { get; set; } = String.Empty;
        [XmlElement(ElementName="zip")] public string Zip { get; set; } = String.Empty;
        /// <summary>
        /// Coordinates stay as text, so callers must parse them and decide what an empty value
        /// means.
        /// </summary>
        [XmlElement(ElementName="latitude")] public string Latitude { get; set; } = String.Empty;
        [XmlElement(ElementName="longitude")] public string Longitude { get; set; } = String.Empty;
        [XmlElement(ElementName="originator")] public string Originator { get; set; } = String.Empty;
        [XmlElement(ElementName="quality")] public string Quality { get; set; } = String.Empty;
        [XmlElement(ElementName="landMark")] public string LandMark { get; set; } = String.Empty;
        [XmlElement(ElementName="crossSt1")] public string CrossSt1 { get; set; } = String.Empty;
        [XmlElement(ElementName="crossSt2")] public string CrossSt2 { get; set; } = String.Empty;
        [XmlElement(ElementName="poi1")] public string Poi1 { get; set; } = String.Empty;
        [XmlElement(ElementName="poi2")] public string Poi2 { get; set; } = String.Empty;
        [XmlElement(ElementName="mileMarker")] public string MileMarker { get; set; } = String.Empty;
        [XmlElement(ElementName="exit")] public string Exit { get; set; } = String.Empty;
        [XmlElement(ElementName="name")] public string Name { get; set; } = String.Empty;
        [XmlElement(ElementName="contact")] public string Contact { get; set; } = String.Empty;
        [XmlElement(ElementName="phone")] public string Phone { get; set; } = String.Empty;

        public IncidentAddress() {}
    }
}
