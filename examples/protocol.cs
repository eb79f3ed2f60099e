// Example for 003_Protocol: writes a CommLink StatusUpdate to XML and reads a MobileJobInfoResponse.
// Run from the repository root: dotnet run examples/protocol.cs
#:project ../003_Protocol/QuameFen.Shared.Common.csproj
#:property PublishAot=false
using System;
using System.IO;
using System.Xml.Serialization;
using QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx;
using QuameFen.Shared.Common.Protocol.CommLink.Jobs.StatusUpdateTx;

// The lines below assign into Context, Status, Vehicle and Gps directly, so they rely on the
// StatusUpdate constructor having created those objects.
StatusUpdate oStatusUpdate = new StatusUpdate();
oStatusUpdate.Context.SessionID = "777";
oStatusUpdate.Status.StatusID = "1005";
oStatusUpdate.Status.Time = new DateTime(2021, 5, 29, 10, 11, 12);
oStatusUpdate.Vehicle.Vin = "1HGCM82633A004352";
oStatusUpdate.Gps.Latitude = "40.7128";
oStatusUpdate.Gps.Longitude = "-74.0060";

// Serializing into a StringWriter writes an XML declaration with encoding utf-16, because the
// writer holds a .NET string.
StringWriter oWriter = new StringWriter();
new XmlSerializer(typeof(StatusUpdate)).Serialize(oWriter, oStatusUpdate);
Console.WriteLine(oWriter);

// XmlSerializer matches element names case-sensitively against MobileJobInfoResponse's mapping and
// skips elements it does not know.
string sResponseXml =
    "<mobileJobInfoResponse><call><transType>2</transType><dateTime>2021-05-29T10:11:12</dateTime>" +
    "<jobID>4711</jobID><callType>T</callType></call><vehicle><make>Honda</make><model>Accord</model></vehicle></mobileJobInfoResponse>";
MobileJobInfoResponse oResponse = (MobileJobInfoResponse)new XmlSerializer(typeof(MobileJobInfoResponse)).Deserialize(new StringReader(sResponseXml));
// DateTime is nullable, so a missing dateTime element prints nothing. "s" prints
// 2021-05-29T10:11:12.
Console.WriteLine("job " + oResponse.Call.JobID + ": " + oResponse.Call.TransType
    + ", " + oResponse.Call.CallType + " at " + oResponse.Call.DateTime?.ToString("s") + ", " + oResponse.Vehicle.Make + " " + oResponse.Vehicle.Model);
