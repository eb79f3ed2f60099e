/*
 * Maps the payment element: ten text settings that start empty and are always written, plus nested
 * authorization and alias objects that start null and are omitted until set.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="payment")]
    public class Payment
    {
        [XmlElement(ElementName="type")] public string Type { get; set; } = String.Empty;
        [XmlElement(ElementName="merchant")] public string Merchant { get; set; } = String.Empty;
        [XmlElement(ElementName="terminal")] public string Terminal { get; set; } = String.Empty;
        [XmlElement(ElementName="key")] public string Key { get; set; } = String.Empty;
        [XmlElement(ElementName="successURL")] public string SuccessURL { get; set; } = String.Empty;
        [XmlElement(ElementName="failureURL")] public string FailureURL { get; set; } = String.Empty;
        [XmlElement(ElementName="paymentsEnabled")] public string PaymentsEnabled { get; set; } = String.Empty;
        [XmlElement(ElementName="industry")] public string Industry { get; set; } = String.Empty;
        [XmlElement(ElementName="feeLabel")] public string FeeLabel { get; set; } = String.Empty;
        [XmlElement(ElementName="feeFormula")] public string FeeFormula { get; set; } = String.Empty;

        /// <summary>
        /// There is no initializer here. A payment without an authorization serializes with no
        /// authorization element at all, and on reading this stays null unless the element is
        /// present, so check for null before use.
        /// </summary>
        [XmlElement(ElementName="authorization")]
        public Authorization Authorization { get; set; }

        [XmlElement(ElementName="alias")]
        public Alias Alias { get; set; }

        public Payment() {}
    }
}
