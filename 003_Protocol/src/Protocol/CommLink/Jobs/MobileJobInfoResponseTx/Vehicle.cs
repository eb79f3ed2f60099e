/*
 * Maps the vehicle element to seventeen text fields that start empty, so every element is written
 * even when unset. Values such as year, VIN and the lookup timestamp are passed through without
 * parsing.
 */
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="vehicle")]
    public class Vehicle
    {
        [XmlElement(ElementName="year")] public string Year { get; set; } = String.Empty;
        [XmlElement(ElementName="color")] public string Color { get; set; } = String.Empty;
        [XmlElement(ElementName="make")]  public string Make { get; set; } = String.Empty;
        [XmlElement(ElementName="model")] public string Model { get; set; } = String.Empty;
        [XmlElement(ElementName="style")] public string Style { get; set; } = String.Empty;
        [XmlElement(ElementName="vin")] public string Vin { get; set; } = String.Empty;
        [XmlElement(ElementName="license")] public string License { get; set; } = String.Empty;
        [XmlElement(ElementName="state")] public string State { get; set; } = String.Empty;
        [XmlElement(ElementName="key")] public string Key { get; set; } = String.Empty;
        [XmlElement(ElementName="vinStatus")] public string VinStatus { get; set; } = String.Empty;
        /// <summary>
        /// The unit element is read into GoodUnit, paired with badUnit below. The element name, not
        /// the property name, is the wire contract.
        /// </summary>
        [XmlElement(ElementName="unit")] public string GoodUnit { get; set; } = String.Empty;
        [XmlElement(ElementName="badUnit")] public string BadUnit { get; set; } = String.Empty;
        [XmlElement(ElementName="carfaxOptInFlag")] public string CarfaxOptInFlag { get; set; } = String.Empty;
        [XmlElement(ElementName="carfaxLookupStatus")] public string CarfaxLookupStatus { get; set; } = String.Empty;
        /// <summary>
        /// Kept as text, unlike the converted timestamps in Call and IncidentAddress, so no format
        /// is imposed on output or checked on input.
        /// </summary>
        [XmlElement(ElementName="carfaxLookupTimestamp")] public string CarfaxLookupTimestamp { get; set; } = String.Empty;
        [XmlElement(ElementName="titleNumber")] public string TitleNumber { get; set; } = String.Empty;
        [XmlElement(ElementName="assetNumber")] public string AssetNumber {get; set; } = String.Empty;

        /// <summary>
        /// XmlSerializer builds instances through this public parameterless constructor.
        /// </summary>
        public Vehicle() {}

    }
}
