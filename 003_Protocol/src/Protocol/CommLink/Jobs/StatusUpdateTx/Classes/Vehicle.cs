/*
 * Describes the vehicle in a status update as text fields: identifiers such as VIN, licence, key,
 * title and asset numbers, plus year, colour, make, model and unit details. Every field starts as
 * an empty string, so a new Vehicle serializes with all its elements present but empty, and unset
 * fields are never null after reading. Year and odometer are also text, so their format is
 * whatever the caller supplies.
 */
using QuameFen.Shared.Common.Extensions;
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "vehicle")]
	public class Vehicle
	{
    /// <summary>
    /// Text rather than bool, so whatever value is set is passed through as given.
    /// </summary>
    [XmlElement(ElementName = "isGOA")]
    public string IsGOA { get; set; } = string.Empty;

    [XmlElement(ElementName = "vin")]
    public string Vin { get; set; } = string.Empty;

    [XmlElement(ElementName = "odometer")]
    public string Odometer { get; set; } = string.Empty;

    [XmlElement(ElementName = "memberID")]
    public string MemberID { get; set; } = string.Empty;

    [XmlElement(ElementName = "license")]
    public string License { get; set; } = string.Empty;

    [XmlElement(ElementName = "state")]
    public string State { get; set; } = string.Empty;

    [XmlElement(ElementName ="key")]
    public string Key { get; set; } = string.Empty;

		[XmlElement(ElementName ="year")]
		public string Year { get; set; } = string.Empty;

		[XmlElement(ElementName ="color")]
		public string Color { get; set; } = string.Empty;

		[XmlElement(ElementName ="make")]
		public string Make { get; set; } = string.Empty;

    [XmlElement(ElementName ="model")]
    public string Model { get; set; } = string.Empty;
	
    [XmlElement(ElementName ="unit")]
    public string Unit { get; set; } = string.Empty;

		[XmlElement(ElementName ="badUnit")]
    public string BadUnit { get; set; } = string.Empty;

		[XmlElement(ElementName ="titleNumber")]
    public string TitleNumber { get; set; } = string.Empty;

		[XmlElement(ElementName ="assetNumber")]
    public string AssetNumber { get; set; } = string.Empty;

	}
}
