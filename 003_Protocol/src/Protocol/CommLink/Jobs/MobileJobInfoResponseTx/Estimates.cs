/*
 * Holds the estimate amounts as decimals, unlike the text amounts in Pricing. Unset values are
 * zero and are still written, and XmlSerializer fails the whole read if an element is empty or not
 * a number.
 */
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="estimates")]
    public class Estimates
    {
        [XmlElement(ElementName="rate")]
        public decimal Rate { get; set; }
        [XmlElement(ElementName="unloaded")]
        public decimal Unloaded { get; set; }
        [XmlElement(ElementName="loaded")]
        public decimal Loaded { get; set; }
        [XmlElement(ElementName="rtb")]
        public decimal RTB { get; set; }
        [XmlElement(ElementName="labor")]
        public decimal Labor { get; set; }
        [XmlElement(ElementName="fuelSurcharge")]
        public decimal FuelSurcharge { get; set; }
        /// <summary>
        /// The charge1 element is read into Upcharge1, so keep the element name when renaming the
        /// property.
        /// </summary>
        [XmlElement(ElementName="charge1")]
        public decimal Upcharge1 { get; set; }
        [XmlElement(ElementName="discount1")]
        public decimal Discount1 { get; set; }
        [XmlElement(ElementName="tax")]
        public decimal Tax { get; set; }
        [XmlElement(ElementName="total")]
        public decimal Total { get; set; }

        public Estimates() {}
    }
}
