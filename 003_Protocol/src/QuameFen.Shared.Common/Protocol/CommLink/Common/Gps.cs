/*
 * A GPS fix record sent as XML under the root element gps, with every field kept as raw text. Time
 * is the field XmlSerializer writes, while TimeAsString is ignored here and only offers a
 * reformatted read of Time.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Common
{
    [XmlRoot(ElementName = "gps")]
    public class Gps : IGps
    {

        [XmlElement(ElementName = "sessionID")]
        public string SessionID { get; set; }

        [XmlElement(ElementName = "previousSessionID")]
        public string PreviousSessionID { get; set; }

        [XmlElement(ElementName = "latitude")]
        public string Latitude { get; set; }

        [XmlElement(ElementName = "longitude")]
        public string Longitude { get; set; }

        [XmlElement(ElementName = "speed")]
        public string Speed { get; set; }

        [XmlElement(ElementName = "time")]
        public string Time { get; set; }

        [XmlIgnore]
        public string TimeAsString
        {
            // Text that parses with the current culture comes back in sortable form,
            // yyyy-MM-ddTHH:mm:ss, with no fractions or zone. Text that does not parse, or null,
            // is returned as it was.
            get => DateTime.TryParse(Time, out var timestamp) ? timestamp.ToString("s") : Time;
            // Values assigned here are thrown away, so setting TimeAsString through IGps leaves
            // Time unchanged; set Time instead.
            set { }
        }

        [XmlElement(ElementName = "quality")]
        public string Quality { get; set; }

        [XmlElement(ElementName = "altitude")]
        public string Altitude { get; set; }

        [XmlElement(ElementName = "direction")]
        public string Direction { get; set; }

        [XmlElement(ElementName = "horizontalUncert")]
        public string HorizontalUncert { get; set; }

        [XmlElement(ElementName = "verticalUncert")]
        public string VerticalUncert { get; set; }

        [XmlElement(ElementName = "speedUncert")]
        public string SpeedUncert { get; set; }

        [XmlElement(ElementName = "sats")]
        public string Sats { get; set; }

        [XmlElement(ElementName = "assist")]
        public string Assist { get; set; }

        [XmlElement(ElementName = "cellLatitude")]
        public string CellLatitude { get; set; }

        [XmlElement(ElementName = "cellLongitude")]
        public string CellLongitude { get; set; }

        [XmlElement(ElementName = "previousDist")]
        public string PreviousDist { get; set; }

        [XmlElement(ElementName = "baselineDist")]
        public string BaselineDist { get; set; }

        [XmlElement(ElementName = "cellDist")]
        public string CellDist { get; set; }

        [XmlElement(ElementName = "connectionTime")]
        public string ConnectionTime { get; set; }

        [XmlElement(ElementName = "validation")]
        public string Validation { get; set; }

        [XmlElement(ElementName = "source")]
        public string Source { get; set; }
    }
}
