/*
 * Maps the authorization element to four text fields that start empty, so all four elements are
 * always written.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="authorization")]
    public class Authorization
    {
        [XmlElement(ElementName="cardType")] public string CardType { get; set; } = String.Empty;
        /// <summary>
        /// The element name here is maskedAcctNum, while Alias spells the element for the same
        /// property maskedAccountNumber; renaming either one changes the wire format.
        /// </summary>
        [XmlElement(ElementName="maskedAcctNum")] public string MaskedAcctNum { get; set; } = String.Empty;
        [XmlElement(ElementName="amount")] public string Amount { get; set; } = String.Empty;
        [XmlElement(ElementName="transactionId")] public string TransactionId { get; set; } = String.Empty;

        public Authorization() {}

    }
}
