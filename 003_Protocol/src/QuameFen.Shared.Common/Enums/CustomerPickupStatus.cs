/*
 * Pickup status values mapped to XML text; None is written as an empty string.
 */
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Enums
{
    public enum CustomerPickupStatusEnum
    {
        [XmlEnum("")]
        None = 0,

        [XmlEnum("INCIDENT")]
        Incident = 1,

        [XmlEnum("DESTINATION")]
        Destination = 2,
    }
}
