/*
 * Describes the customer section of a status update: a pickup status enum, contact, licence and
 * membership text, and a nested ownerAddress. Every text field and the address start non-null, so
 * a freshly built Customer serializes with all its elements present but empty. The OwnerAddress
 * here is a separate type from the one in MobileJobInfoResponseTx, though both map the same five
 * elements.
 */
using QuameFen.Shared.Common.Enums;
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "ownerAddress")]
  public class OwnerAddress
  {
    [XmlElement(ElementName = "addr1")]
    public string Addr1 { get; set; } = string.Empty;

    [XmlElement(ElementName = "addr2")]
    public string Addr2 { get; set; } = string.Empty;

    [XmlElement(ElementName = "city")]
    public string City { get; set; } = string.Empty;

    [XmlElement(ElementName = "state")]
    public string State { get; set; } = string.Empty;

    [XmlElement(ElementName = "zip")]
    public string Zip { get; set; } = string.Empty;
  }

  [Serializable(), XmlRoot("customer")]
  public class Customer
  {
    public Customer()
    {
    }

    /// <summary>
    /// Serialized as the enum member's XML name; on read, text that matches no member makes
    /// XmlSerializer throw. An unset value is the enum's zero value.
    /// </summary>
    [XmlElement(ElementName = "pickup")]
    public CustomerPickupStatusEnum Pickup { get; set; }

    [XmlElement(ElementName = "email")]
    public string Email { get; set; } = string.Empty;

    [XmlElement(ElementName = "driversLicense")]
    public string DriversLicense { get; set; } = string.Empty;

    [XmlElement(ElementName = "driversLicenseState")]
    public string DriversLicenseState { get; set; } = string.Empty;

    [XmlElement(ElementName = "ownerAddress")]
    public OwnerAddress OwnerAddress { get; set; } = new OwnerAddress();

    [XmlElement(ElementName = "ownerPhone")]
    public string OwnerPhone { get; set; } = string.Empty;

    [XmlElement(ElementName = "memberExpDate")]
    public string MemberExpDate { get; set; } = string.Empty;

    [XmlElement(ElementName = "memberType")]
    public string MemberType { get; set; } = string.Empty;

    [XmlElement(ElementName = "memberFirstName")]
    public string MemberFirstName { get; set; } = string.Empty;

    [XmlElement(ElementName = "memberLastName")]
    public string MemberLastName { get; set; } = string.Empty;
  }
}
