/*
 * Builds the paymentUpdate message root, which extends Common.Request and nests context, payment,
 * check, creditcard and gps sections.
 */
using QuameFen.Shared.Common.Protocol.CommLink.Common;
using System;
using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "paymentUpdate")]
  public class PaymentUpdate : Common.Request
  {
    /// <summary>
    /// Creates every section up front, so callers can set nested fields without null checks. Each
    /// section element is then written even when all of its fields are empty.
    /// </summary>
    public PaymentUpdate()
    {
      Context = new Context();
      Payment = new Payment();
      Check = new Check();
      Creditcard = new Creditcard();
      Gps = new Gps();
    }

    [XmlElement(ElementName = "context")]
    public Context Context { get; set; }

    [XmlElement(ElementName = "payment")]
    public Payment Payment { get; set; }

    [XmlElement(ElementName = "check")]
    public Check Check { get; set; }

    [XmlElement(ElementName = "creditcard")]
    public Creditcard Creditcard { get; set; }

    [XmlElement(ElementName = "gps")]
    public Gps Gps { get; set; }
  }
}
