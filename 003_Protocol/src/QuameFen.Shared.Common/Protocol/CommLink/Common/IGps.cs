/*
 * Contract for a GPS record with an XML element name on each property. It matches Gps member for
 * member except for the time pair: here Time is ignored and TimeAsString has the time element, the
 * reverse of Gps.
 */
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Common
{
    public interface IGps
    {
        [XmlElement(ElementName = "sessionID")]
        string SessionID { get; set; }

        [XmlElement(ElementName = "previousSessionID")]
        string PreviousSessionID { get; set; }

        [XmlElement(ElementName = "latitude")]
        string Latitude { get; set; }

        [XmlElement(ElementName = "longitude")]
        string Longitude { get; set; }

        [XmlElement(ElementName = "speed")]
        string Speed { get; set; }

        /// <summary>
        /// Reversed from Gps, where Time is the field written as the time element.
        /// </summary>
        [XmlIgnore]
        string Time { get; set; }

        /// <summary>
        /// Gps throws away any value set here and returns Time reformatted, so callers must set
        /// Time to change the timestamp.
        /// </summary>
        [XmlElement(ElementName = "time")]
        string TimeAsString { get; set; }

        [XmlElement(ElementName = "quality")]
        string Quality { get; set; }

        [XmlElement(ElementName = "altitude")]
        string Altitude { get; set; }

        [XmlElement(ElementName = "direction")]
        string Direction { get; set; }

        [XmlElement(ElementName = "horizontalUncert")]
        string HorizontalUncert { get; set; }

        [XmlElement(ElementName = "verticalUncert")]
        string VerticalUncert { get; set; }

        [XmlElement(ElementName = "speedUncert")]
        string SpeedUncert { get; set; }

        [XmlElement(ElementName = "sats")]
        string Sats { get; set; }

        [XmlElement(ElementName = "assist")]
        string Assist { get; set; }

        [XmlElement(ElementName = "cellLatitude")]
        string CellLatitude { get; set; }

        [XmlElement(ElementName = "cellLongitude")]
        string CellLongitude { get; set; }

        [XmlElement(ElementName = "previousDist")]
        string PreviousDist { get; set; }

        [XmlElement(ElementName = "baselineDist")]
        string BaselineDist { get; set; }

        [XmlElement(ElementName = "cellDist")]
        string CellDist { get; set; }

        [XmlElement(ElementName = "connectionTime")]
        string ConnectionTime { get; set; }

        [XmlElement(ElementName = "validation")]
        string Validation { get; set; }

        [XmlElement(ElementName = "source")]
        string Source { get; set; }
    }
}
