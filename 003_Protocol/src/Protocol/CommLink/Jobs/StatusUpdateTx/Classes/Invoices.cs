/*
 * Models the invoice lines of a status update, each line carrying a sequence number and amount,
 * PO, ticket and account text.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;


namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "invoice")]
  public class Invoice
  {
    /// <summary>
    /// Written as 0 when unset, since int cannot be null.
    /// </summary>
    [XmlElement(ElementName = "seq")]
    public int Sequence { get; set; }

    [XmlElement(ElementName = "amount")]
    public string Amount { get; set; } = string.Empty;

    [XmlElement(ElementName = "po")]
    public string PO { get; set; } = string.Empty;

    [XmlElement(ElementName = "ticket")]
    public string Ticket { get; set; } = string.Empty;

    [XmlElement(ElementName = "acct")]
    public string Account { get; set; } = string.Empty;
  }

  /// <summary>
  /// XmlElement on the list writes each item as a repeated invoice element directly under invoices,
  /// with no extra wrapper. The constructor's empty list yields an empty invoices element.
  /// </summary>
  [Serializable(), XmlRoot(ElementName = "invoices")]
  public class Invoices
  {
    public Invoices()
    {
      Invoice = new List<Invoice>();
    }

    [XmlElement(ElementName ="invoice")]
    public List<Invoice> Invoice { get; set; }
  }
}
