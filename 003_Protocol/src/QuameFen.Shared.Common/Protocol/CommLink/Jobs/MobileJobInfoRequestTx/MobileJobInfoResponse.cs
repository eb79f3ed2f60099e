/*
 * XML body of a mobile job info response, root mobileJobInfoResponse, built on the shared Response
 * base. XmlSerializer leaves a section null when its element is missing, so readers must check for
 * null before use.
 */
using System.Xml.Serialization;
using QuameFen.Shared.Common.Protocol.CommLink.Common;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName = "mobileJobInfoResponse")]
    public class MobileJobInfoResponse : Response
    {
        [XmlElement(ElementName = "context")]
        public Context Context { get; set; }

        [XmlElement(ElementName = "call")]
        public Call Call { get; set; }

        [XmlElement(ElementName = "vehicle")]
        public Vehicle Vehicle { get; set; }

        [XmlElement(ElementName = "incidentAddress")]
        public IncidentAddress IncidentAddress { get; set; }

        [XmlElement(ElementName = "destinationAddress")]
        public DestinationAddress DestinationAddress { get; set; }

        [XmlElement(ElementName = "pricing")]
        public Pricing Pricing { get; set; }

        [XmlElement(ElementName = "payment")]
        public Payment Payment { get; set; }

        [XmlElement(ElementName = "alert")]
        public Alert Alert { get; set; }
    }
}
