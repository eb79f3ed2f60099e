/*
 * Builds the statusUpdate message root, a Common.Request subclass that nests context, status,
 * vehicle, call, customer, pricing, invoices, lot, dropped address and gps sections, plus a
 * payment text element.
 */
using QuameFen.Shared.Common.Protocol.CommLink.Common;
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
  [Serializable(), XmlRoot(ElementName = "statusUpdate")]
  public class StatusUpdate : Common.Request
  {
    /// <summary>
    /// Creates every nested section, so callers can fill fields directly and each section element
    /// is written even when empty. Pricing's own Extras and Advance still start null.
    /// </summary>
    public StatusUpdate()
    {
      Context = new Context();
      Status = new Status();
      Vehicle = new Vehicle();
      Call = new Call();
      Customer = new Customer();
      Pricing = new Pricing();
      Invoices = new Invoices();
      Lot = new Lot();
      DroppedAddress = new DroppedAddress();
      Gps = new Gps();
    }

    [XmlElement(ElementName = "context")]
    public Context Context { get; set; }

    [XmlElement(ElementName = "status")]
    public Status Status { get; set; }

    [XmlElement(ElementName = "vehicle")]
    public Vehicle Vehicle { get; set; }

    [XmlElement(ElementName = "call")]
    public Call Call { get; set; }

    [XmlElement(ElementName = "customer")]
    public Customer Customer { get; set; }

    [XmlElement(ElementName = "pricing")]
    public Pricing Pricing { get; set; }

    [XmlElement(ElementName = "invoices")]
    public Invoices Invoices { get; set; }

    /// <summary>
    /// Plain text here, not the structured Payment type that PaymentUpdate uses.
    /// </summary>
    [XmlElement(ElementName = "payment")]
    public string Payment { get; set; }

    [XmlElement(ElementName = "lot")]
    public Lot Lot { get; set; }

    [XmlElement(ElementName = "droppedAddress")]
    public DroppedAddress DroppedAddress { get; set; }

    [XmlElement(ElementName = "gps")]
    public Gps Gps { get; set; }
  }
}
