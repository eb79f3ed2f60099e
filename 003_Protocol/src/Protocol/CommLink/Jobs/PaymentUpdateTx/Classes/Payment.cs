/*
 * Describes one payment as payment XML, mostly as text, with a numeric invoice sequence and
 * optional decimal amounts.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "payment")]
  public class Payment
  {
    [XmlElement(ElementName = "type")]
    public string Type { get; set; }

    [XmlElement(ElementName = "amount")]
    public string Amount { get; set; }

    [XmlElement(ElementName = "time")]
    public string Time { get; set; }

    /// <summary>
    /// Always written, as 0 when never set, since int has no null state.
    /// </summary>
    [XmlElement(ElementName = "invoiceSeq")]
    public int InvoiceSeq { get; set; }

    /// <summary>
    /// Nullable, so an absent element leaves the amount null rather than zero.
    /// </summary>
    [XmlElement(ElementName = "invoiceAmount")]
    public decimal? InvoiceAmount { get; set; }

    [XmlElement(ElementName = "feeAmount")]
    public decimal? FeeAmount { get; set; }
	}
}
