/*
 * Mirrors a card transaction result as flat text fields inside a creditcard element, which
 * XmlSerializer writes or reads field by field. No property has a default, so the class carries
 * only what the caller or the incoming XML supplies. Null properties are left out when written,
 * and they stay null when their element is absent on read. Nothing here parses or checks values,
 * so amounts, dates and codes keep whatever format the other side uses.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx
{
  /// <summary>
  /// This root name applies only when a Creditcard is serialized on its own; inside PaymentUpdate,
  /// the element name comes from the property attribute.
  /// </summary>
  [Serializable(), XmlRoot(ElementName = "creditcard")]
  public class Creditcard
  {
    [XmlElement(ElementName = "type")]
    public string Type { get; set; }

    [XmlElement(ElementName = "responseCode")]
    public string ResponseCode { get; set; }

    [XmlElement(ElementName = "responseDescription")]
    public string ResponseDescription { get; set; }

    [XmlElement(ElementName = "transactionID")]
    public string TransactionID { get; set; }

    [XmlElement(ElementName = "transactionType")]
    public string TransactionType { get; set; }

    [XmlElement(ElementName = "cardType")]
    public string CardType { get; set; }

    /// <summary>
    /// The text is stored exactly as given; this class applies no masking of its own.
    /// </summary>
    [XmlElement(ElementName = "maskedAcctNum")]
    public string MaskedAcctNum { get; set; }

    [XmlElement(ElementName = "expDate")]
    public string ExpDate { get; set; }

    [XmlElement(ElementName = "acctNumSource")]
    public string AcctNumSource { get; set; }

    [XmlElement(ElementName = "cardholderName")]
    public string CardholderName { get; set; }

    [XmlElement(ElementName = "processorResponse")]
    public string ProcessorResponse { get; set; }

    [XmlElement(ElementName = "batchNum")]
    public string BatchNum { get; set; }

    [XmlElement(ElementName = "batchAmount")]
    public string BatchAmount { get; set; }

    [XmlElement(ElementName = "approvalCode")]
    public string ApprovalCode { get; set; }

    [XmlElement(ElementName = "commercialCardResponseCode")]
    public string CommercialCardResponseCode { get; set; }

    [XmlElement(ElementName = "invoiceNumber")]
    public string InvoiceNumber { get; set; }

    [XmlElement(ElementName = "receiptID")]
    public string ReceiptID { get; set; }

    [XmlElement(ElementName = "entryType")]
    public string EntryType { get; set; }

    [XmlElement(ElementName = "customerReceipt")]
    public string CustomerReceipt { get; set; }

    [XmlElement(ElementName = "aid")]
    public string AID { get; set; }

    [XmlElement(ElementName = "statusCode")]
    public string StatusCode { get; set; }

    [XmlElement(ElementName = "statusMessage")]
    public string StatusMessage { get; set; }

    [XmlElement(ElementName = "errorCode")]
    public string ErrorCode { get; set; }

    [XmlElement(ElementName = "errorMessage")]
    public string ErrorMessage { get; set; }

  }
}
