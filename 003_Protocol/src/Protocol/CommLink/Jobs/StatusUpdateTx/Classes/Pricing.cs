/*
 * Defines the pricing section of a status update: a flat set of price, mileage, tax, discount,
 * labor and charge fields, plus an extras list and an advance block. Every value is text, so no
 * arithmetic or format check happens here, and numbers travel exactly as the caller formats them.
 * Pricing does not create Extras or Advance, so both start null and are left out of the XML until
 * assigned.
 */
using System;
using System.Collections.Generic;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
	[Serializable(), XmlRoot(ElementName = "extras")]
	public class Extras
	{
		/// <summary>
		/// Starts with an empty list so items can be added at once. Each string becomes its own
		/// extra element directly under extras; for example, two items give two extra elements and
		/// no inner wrapper.
		/// </summary>
		public Extras()
		{
			Extra = new List<string>();
		}

		[XmlElement(ElementName ="extra")]
		public List<string> Extra { get; set; }
	}

	/// <summary>
	/// Groups two advance amounts: the second carries its own type, name and number text, while the
	/// first has only a void marker.
	/// </summary>
	[Serializable(), XmlRoot(ElementName = "advance")]
	public class Advance
	{
		[XmlElement(ElementName ="amt1")]
		public string Amt1 { get; set; }

		[XmlElement(ElementName ="amt1Void")]
		public string Amt1Void { get; set; }

		[XmlElement(ElementName ="amt2")]
		public string Amt2 { get; set; }

		[XmlElement(ElementName ="amt2Type")]
		public string Amt2Type { get; set; }

		[XmlElement(ElementName ="amt2Name")]
		public string Amt2Name { get; set; }

		[XmlElement(ElementName ="amt2Number")]
		public string Amt2Number { get; set; }
	}

	[Serializable(), XmlRoot(ElementName = "pricing")]
	public class Pricing
	{
		[XmlElement(ElementName ="price")]
		public string Price { get; set; }

		[XmlElement(ElementName ="total")]
		public string Total { get; set; }

		[XmlElement(ElementName ="secondTicketNumber")]
		public string SecondTicketNumber { get; set; }

		[XmlElement(ElementName ="secondTicketPrice")]
		public string SecondTicketPrice { get; set; }

		[XmlElement(ElementName ="problems")]
		public string Problems { get; set; }

		[XmlElement(ElementName ="unloadedPrice")]
		public string UnloadedPrice { get; set; }

		[XmlElement(ElementName ="loadedPrice")]
		public string LoadedPrice { get; set; }

		[XmlElement(ElementName ="taxAmount")]
		public string TaxAmount { get; set; }

		[XmlElement(ElementName ="fuel")]
		public string Fuel { get; set; }

		[XmlElement(ElementName ="discount1")]
		public string Discount1 { get; set; }

		[XmlElement(ElementName ="discount2")]
		public string Discount2 { get; set; }

		[XmlElement(ElementName ="labor")]
		public string Labor { get; set; }

		[XmlElement(ElementName ="charge1")]
		public string Charge1 { get; set; }

		[XmlElement(ElementName ="charge2")]
		public string Charge2 { get; set; }

		[XmlElement(ElementName ="unloadedMileage")]
		public string UnloadedMileage { get; set; }

		[XmlElement(ElementName ="loadedMileage")]
		public string LoadedMileage { get; set; }

		[XmlElement(ElementName ="rtbMileage")]
		public string RtbMileage { get; set; }

		[XmlElement(ElementName ="rtbPrice")]
		public string RtbPrice { get; set; }

		/// <summary>
		/// Null until assigned, so set Extras to a new Extras before adding items, or the access
		/// throws NullReferenceException.
		/// </summary>
		[XmlElement(ElementName ="extras")]
		public Extras Extras { get; set; }

		[XmlElement(ElementName ="advance")]
    public Advance Advance { get; set; }

    [XmlElement(ElementName = "priceHours")]
    public string PriceHours { get; set; }

    [XmlElement(ElementName = "extrasPrice")]
    public string ExtrasPrice { get; set; }

    [XmlElement(ElementName = "priceCalculatedHours")]
    public string PriceCalculatedHours { get; set; }

    [XmlElement(ElementName = "laborCalculatedHours")]
    public string LaborCalculatedHours { get; set; }
  }
}
