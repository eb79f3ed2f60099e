/*
 * Maps the pricing element of a job response. Most rates, charges, discounts and limits are plain
 * text that start empty and are always written. Three enum settings pass through string shadow
 * properties converted with GetCode and GetRangerEnumValueFromCode. Extras, advance and estimates
 * are nested objects that stay null and are omitted until set. Only the estimates carry numeric
 * types, so any arithmetic on the other amounts has to parse the text first.
 */
using System;
using System.Xml.Serialization;
using QuameFen.Shared.Common.Extensions;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="pricing")]
    public class Pricing
    {
        [XmlElement(ElementName="mode")] public string Mode { get; set; } = String.Empty;
        [XmlElement(ElementName="print")] public string Print { get; set; } = String.Empty;
        [XmlElement(ElementName="rate")] public string Rate { get; set; } = String.Empty;
        [XmlElement(ElementName="loaded")] public string Loaded { get; set; } = String.Empty;
        [XmlElement(ElementName="unloaded")] public string Unloaded { get; set; } = String.Empty;

        /// <summary>
        /// The unloaded and loaded calc types are separate MileageCalculation values with separate
        /// elements, and setting one never changes the other.
        /// </summary>
        [XmlIgnore]
        public MileageCalculation UnloadedCalcType { get; set; }
        /// <summary>
        /// The ignored enum is carried as its code. Reading parses the code back, so both
        /// directions must agree on the MileageCalculation codes.
        /// </summary>
        [XmlElement(ElementName="unloadedCalcType")]
        public string UnloadedCalcTypeAsString
        {
            get => UnloadedCalcType.GetCode();
            set => UnloadedCalcType = value.GetRangerEnumValueFromCode<MileageCalculation>();
        }

        [XmlIgnore]
        public MileageCalculation LoadedCalcType { get; set; }
        [XmlElement(ElementName="loadedCalcType")]
        public string LoadedCalcTypeAsString
        {
            get => LoadedCalcType.GetCode();
            set => LoadedCalcType = value.GetRangerEnumValueFromCode<MileageCalculation>();
        }

        /// <summary>
        /// Extras, Advance and Estimates start null, so their elements appear only after they are
        /// assigned.
        /// </summary>
        [XmlElement(ElementName="extras")]
        public Extras Extras { get; set; }

        [XmlElement(ElementName="advance")]
        public Advance Advance { get; set; }

        [XmlElement(ElementName="fuelSurcharge")] public string FuelSurcharge { get; set; } = String.Empty;
        [XmlElement(ElementName="discount1Name")] public string Discount1Name { get; set; } = String.Empty;
        [XmlElement(ElementName="discount1")] public string Discount1 { get; set; } = String.Empty;
        [XmlElement(ElementName="discount2Name")] public string Discount2Name { get; set; } = String.Empty;
        [XmlElement(ElementName="discount2")] public string Discount2 { get; set; } = String.Empty;
        [XmlElement(ElementName="tax")] public string Tax { get; set; } = String.Empty;
        [XmlElement(ElementName="labor")] public string Labor { get; set; } = String.Empty;
        [XmlElement(ElementName="source")] public string Source { get; set; } = String.Empty;
        [XmlElement(ElementName="charge1Name")] public string Charge1Name { get; set; } = String.Empty;
        [XmlElement(ElementName="charge1")] public string Charge1 { get; set; } = String.Empty;
        [XmlElement(ElementName="charge2Name")] public string Charge2Name { get; set; } = String.Empty;
        [XmlElement(ElementName="charge2")] public string Charge2 { get; set; } = String.Empty;
        [XmlElement(ElementName="limitMileage")] public string LimitMileage { get; set; } = String.Empty;
        [XmlElement(ElementName="limitTotal")] public string LimitTotal { get; set; } = String.Empty;
        [XmlElement(ElementName="overageMileage")] public string OverageMileage { get; set; } = String.Empty;
        [XmlElement(ElementName="rtb")] public string Rtb { get; set; } = String.Empty;
        [XmlElement(ElementName="pickupRate")] public string PickupRate { get; set; } = String.Empty;
        [XmlElement(ElementName="pickupUnloaded")] public string PickupUnloaded { get; set; } = String.Empty;
        [XmlElement(ElementName="pickupLoaded")] public string PickupLoaded { get; set; } = String.Empty;
        [XmlElement(ElementName="pickupRTB")] public string PickupRTB { get; set; } = String.Empty;
        [XmlElement(ElementName="aposEnabled")] public string AposEnabled { get; set; } = String.Empty;
        [XmlElement(ElementName="adjustment1Name")] public string Adjustment1Name { get; set; } = String.Empty;
        [XmlElement(ElementName="adjustment1")] public string Adjustment1 { get; set; } = String.Empty;

        [XmlIgnore]
        public QuoteMode QuoteMode { get; set; }
        /// <summary>
        /// Unlike the other shadow properties, a code of Unknown is written as an empty element
        /// rather than the literal text Unknown. For example, an unset QuoteMode whose GetCode
        /// returns Unknown yields an empty quoteMode element. Reading still passes whatever text
        /// arrives, including empty text, to GetRangerEnumValueFromCode, so the round trip depends
        /// on how that method treats an empty code.
        /// </summary>
        [XmlElement(ElementName="quoteMode")]
        public string QuoteModeAsString
        {
            get => QuoteMode.GetCode() == "Unknown" ? String.Empty : QuoteMode.GetCode();
            set => QuoteMode = value.GetRangerEnumValueFromCode<QuoteMode>();
        }

        [XmlElement(ElementName="quoteAmount")] public string QuoteAmount { get; set; } = String.Empty;
        [XmlElement(ElementName="sendInvoiceEnabled")] public string SendInvoiceEnabled { get; set; } = String.Empty;

        /// <summary>
        /// Estimates holds decimals, so a bad amount there fails deserialization of the whole
        /// pricing element rather than arriving as text.
        /// </summary>
        [XmlElement(ElementName="estimates")]
        public Estimates Estimates { get; set; }

        public Pricing() {}
    }
}
