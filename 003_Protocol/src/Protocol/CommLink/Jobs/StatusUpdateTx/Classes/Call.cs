/*
 * Defines the call section of a status update: driver notes text, plus a police child that carries
 * only a case number. The constructor creates the police child, so Call.Police.CaseNumber can be
 * set directly.
 */
using System;

using System.Xml.Serialization;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx
{
	[Serializable(), XmlRoot("police")]
	public class Police
	{
		[XmlElement("caseNumber")]
		public string CaseNumber { get; set; }
	}

	[Serializable(), XmlRoot("call")]
	public class Call
	{
		public Call()
		{
			Police = new Police();
		}

    [XmlElement(ElementName ="driverNotes")]
    public string DriverNotes { get; set; }

		[XmlElement("police")]
		public Police Police { get; set; }
	}
}
