/*
 * Maps the alias element to three text fields that start empty. XmlSerializer fills them by
 * element name, and MaskedAcctNum reads from maskedAccountNumber rather than maskedAcctNum.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="alias")]
    public class Alias
    {
        [XmlElement(ElementName="cardType")] public string CardType { get; set; } = String.Empty;
        [XmlElement(ElementName="maskedAccountNumber")] public string MaskedAcctNum { get; set; } = String.Empty;
        [XmlElement(ElementName="aliasId")] public string AliasId { get; set; } = String.Empty;

        public Alias() {}

    }
}
