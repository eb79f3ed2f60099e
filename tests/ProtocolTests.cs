/*
 * Checks how the CommLink job transactions map to and from XML, and how the enum code helpers
 * behave. Each test builds its objects, sends them through the XmlSerializer helpers below and
 * asserts on element names and values, so the tests pin down the exact wire names. The tests share
 * no state.
 */
using System;
using System.IO;
using System.Xml.Linq;
using System.Xml.Serialization;
using QuameFen.Shared.Common.Enums;
using QuameFen.Shared.Common.Extensions;
using QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx;
using QuameFen.Shared.Common.Protocol.CommLink.Jobs.PaymentUpdateTx;
using QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx;
using Xunit;

namespace QuameFen.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Serializes into a string and then parses it, so the assertions can walk the elements by
        /// their local names.
        /// </summary>
        static XElement ToXml<T>(T oTransaction)
        {
            StringWriter oWriter = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(oWriter, oTransaction);
            return XElement.Parse(oWriter.ToString());
        }

        static T FromXml<T>(string sXml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(sXml));

        [Fact]
        public void StatusAndPaymentUpdatesAreWrittenWithTheirElementNamesTimeAndAmounts()
        {
            // Context, Status, Vehicle and Gps are set without being created, so a new
            // StatusUpdate must already hold these children.
            StatusUpdate oUpdate = new StatusUpdate();
            oUpdate.Context.SessionID = "777";
            oUpdate.Status.StatusID = "1005";
            oUpdate.Status.Time = new DateTime(2021, 5, 29, 10, 11, 12);
            oUpdate.Vehicle.Vin = "VIN123";
            oUpdate.Gps.Latitude = "40.5";
            PaymentUpdate oPaymentUpdate = new PaymentUpdate();
            oPaymentUpdate.Payment.Type = "CC";
            oPaymentUpdate.Payment.InvoiceAmount = 125.50m;

            XElement oXml = ToXml(oUpdate);
            XElement oPaymentXml = ToXml(oPaymentUpdate);

            Assert.Equal("statusUpdate", oXml.Name.LocalName);
            Assert.Equal("777", (string)oXml.Element("context").Element("sessionID"));
            Assert.Equal("1005", (string)oXml.Element("status").Element("statusID"));
            // The time must be written without fractions and without a zone offset.
            Assert.Equal("2021-05-29T10:11:12", (string)oXml.Element("status").Element("time"));
            Assert.Equal("VIN123", (string)oXml.Element("vehicle").Element("vin"));
            Assert.Equal("40.5", (string)oXml.Element("gps").Element("latitude"));
            Assert.Equal("paymentUpdate", oPaymentXml.Name.LocalName);
            // The decimal cast parses the element's text, so both "125.5" and "125.50" would pass.
            Assert.Equal(("CC", 125.50m), ((string)oPaymentXml.Element("payment").Element("type"), (decimal)oPaymentXml.Element("payment").Element("invoiceAmount")));
            // Only the payment was filled in, yet an empty creditcard element is still expected.
            Assert.NotNull(oPaymentXml.Element("creditcard"));
        }

        [Fact]
        public void MobileJobInfoResponseIsReadIntoItsClasses()
        {
            // Enums arrive as the codes "2" and "TL", and the incident timestamp is deliberately
            // unparsable.
            MobileJobInfoResponse oResponse = FromXml<MobileJobInfoResponse>(
                "<mobileJobInfoResponse><call><transType>2</transType><dateTime>2021-05-29T10:11:12</dateTime><jobID>4711</jobID><callType>TL</callType></call>"
                + "<vehicle><make>Honda</make></vehicle><incidentAddress><timestamp>not a date</timestamp></incidentAddress></mobileJobInfoResponse>");

            Assert.Equal(TransactionType.AssignedCall, oResponse.Call.TransType);
            Assert.Equal(CallType.TransportLite, oResponse.Call.CallType);
            Assert.Equal(new DateTime(2021, 5, 29, 10, 11, 12), oResponse.Call.DateTime);
            Assert.Equal("4711", oResponse.Call.JobID);
            Assert.Equal("Honda", oResponse.Vehicle.Make);
            // An unparsable timestamp must come back as null instead of failing the whole read.
            Assert.Null(oResponse.IncidentAddress.Timestamp);
        }

        [Fact]
        public void EnumCodesAndDescriptions()
        {
            Assert.Equal("WL", CallType.WreckerLite.GetCode());
            Assert.Equal("WreckerLite", CallType.WreckerLite.GetDescription());
            Assert.Equal(CallType.Service, "S".GetRangerEnumValueFromCode<CallType>());
            // An unknown code falls back to Unknown rather than throwing.
            Assert.Equal(CallType.Unknown, "ZZ".GetRangerEnumValueFromCode<CallType>());
            // Assert.Throws needs exactly System.Exception, not a derived type, so this member has
            // no code.
            Assert.Throws<Exception>(() => JobStatusEnum.HOOKED.GetCode());
        }
    }
}
