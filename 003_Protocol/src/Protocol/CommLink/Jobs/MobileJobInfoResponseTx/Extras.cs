/*
 * Wraps a list of strings, each written as its own extra element directly inside extras with no
 * further wrapper. The list starts null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="extras")]
    public class Extras
    {
        [XmlElement(ElementName="extra")]
        public List<string> Extra { get; set; }

        public Extras() {}
    }
}
