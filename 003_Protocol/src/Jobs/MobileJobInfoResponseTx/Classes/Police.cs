/*
 * Holds agency name, agency phone and case number text for a police element. Each starts empty, so
 * all three elements are written even when unset.
 */
using System;

using System.Xml.Serialization;


namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
  [Serializable(), XmlRoot(ElementName = "police")]
  public class Police
  {
    [XmlElement(ElementName = "agencyName")]
    public string AgencyName { get; set; } = string.Empty;

    [XmlElement(ElementName = "agencyPhone")]
    public string AgencyPhone { get; set; } = string.Empty;

    [XmlElement(ElementName = "caseNumber")]
    public string CaseNumber { get; set; } = string.Empty;

  }
}
