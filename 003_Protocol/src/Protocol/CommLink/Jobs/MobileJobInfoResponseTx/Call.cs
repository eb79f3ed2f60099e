/*
 * Describes the call element of a job-info response. Most members are text fields copied straight
 * to and from same-named XML elements. Three enum properties are skipped by XmlSerializer and
 * reached through string shadow properties that convert with GetCode and
 * GetRangerEnumValueFromCode, and the date-time is handled the same way through a string form.
 * Text fields start empty, so their elements are always written, while the three nested objects
 * start null and are left out until assigned. Nothing here validates values; whatever the sender
 * put in an element is kept as text.
 */
using System;
using System.Xml.Serialization;
using QuameFen.Shared.Common.Extensions;
using QuameFen.Shared.Common.Conversions;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    [XmlRoot(ElementName="call")]
    public class Call
    {
        /// <summary>
        /// What Type of Transaction is it?
        /// </summary>
        [XmlIgnore]
        public TransactionType TransType { get; set; }
        /// <summary>
        /// TransType is excluded from serialization, and this string carries it instead. Writing
        /// calls GetCode on the enum and reading parses the code back with
        /// GetRangerEnumValueFromCode, so the two must stay inverse for a round trip to return the
        /// same member. An unset TransType is the enum's zero value, and GetCode is called on that
        /// value when writing.
        /// </summary>
        [XmlElement(ElementName="transType")]
        public string TransTypeAsString
        {
            get => TransType.GetCode();
            set => TransType = value.GetRangerEnumValueFromCode<TransactionType>();
        }

        [XmlIgnore]
        public DateTime? DateTime { get; set; }
        [XmlElement(ElementName="dateTime")]
        public string DateTimeAsString
        {
            // With a value, the "s" format writes yyyy-MM-ddTHH:mm:ss with no fractional seconds
            // and no offset, so sub-second precision and the Kind are lost on a round trip.
            // Without a value, ToString on an empty nullable returns an empty string, so an empty
            // dateTime element is written.
            get => DateTime.HasValue ? DateTime.Value.ToString("s") : DateTime.ToString();
            // Parsing is left to ConvertToType, and how it handles an empty element decides
            // whether DateTime comes back null.
            set => DateTime = value.ConvertToType<DateTime?>();
        }
        /// <summary>
        /// The text fields from here on start as empty strings rather than null. Each is written as
        /// an element even when unset, and an element missing from the input leaves the empty
        /// string in place.
        /// </summary>
        [XmlElement(ElementName="jobID")]
        public string JobID { get; set; } = String.Empty;
        [XmlElement(ElementName="landMark")]
        public string LandMark { get; set; } = String.Empty;
        [XmlElement(ElementName="custPhone")]
        public string CustPhone { get; set; } = String.Empty;
        [XmlElement(ElementName="billTo")]
        public string BillTo { get; set; } = String.Empty;
        [XmlElement(ElementName="billToCode")]
        public string BillToCode { get; set; } = String.Empty;
        [XmlElement(ElementName="reqdBy")]
        public string ReqdBy { get; set; } = String.Empty;
        [XmlElement(ElementName="reqdByCode")]
        public string ReqdByCode { get; set; } = String.Empty;
        [XmlElement(ElementName="reason")]
        public string Reason { get; set; } = String.Empty;
        [XmlElement(ElementName="po")]
        public string Po { get; set; } = String.Empty;
        [XmlElement(ElementName="ownerName")]
        public string OwnerName { get; set; } = String.Empty;
        [XmlElement(ElementName="remarks")]
        public string Remarks { get; set; } = String.Empty;
        [XmlElement(ElementName="priority")]
        public string Priority { get; set; } = String.Empty;
        [XmlElement(ElementName="zone")]
        public string Zone { get; set; } = String.Empty;
        [XmlElement(ElementName="vehicleType")]
        public string VehicleType { get; set; } = String.Empty;
        [XmlElement(ElementName="memberID")]
        public string MemberID { get; set; } = String.Empty;
        [XmlElement(ElementName="serviceCall")]
        public string ServiceCall { get; set; } = String.Empty;

        [XmlIgnore]
        public QuickClearMode QuickClearMode { get; set; }
        /// <summary>
        /// Uses the same shadow-property pattern as transType: QuickClearMode itself is ignored by
        /// the serializer and travels as its code.
        /// </summary>
        [XmlElement(ElementName="quickClearMode")]
        public string QuickClearModeAsString
        {
            get => QuickClearMode.GetCode();
            set => QuickClearMode = value.GetRangerEnumValueFromCode<QuickClearMode>();
        }
        [XmlElement(ElementName="forceExtras")]
        public string ForceExtras { get; set; } = String.Empty;
        [XmlElement(ElementName="reqdByPhone")]
        public string ReqdByPhone { get; set; } = String.Empty;
        [XmlElement(ElementName="dispStatus")]
        public string DispStatus { get; set; } = String.Empty;
        [XmlElement(ElementName="notes")]
        public string Notes { get; set; } = String.Empty;
        [XmlElement(ElementName="vehicleDetails")]
        public string VehicleDetails { get; set; } = String.Empty;
        [XmlElement(ElementName="unloadedEst")]
        public string UnloadedEst { get; set; } = String.Empty;
        [XmlElement(ElementName="loadedEst")]
        public string LoadedEst { get; set; } = String.Empty;
        [XmlElement(ElementName="autoClubComment")]
        public string AutoClubComment { get; set; } = String.Empty;
        [XmlElement(ElementName="custWithVehicle")]
        public string CustWithVehicle { get; set; } = String.Empty;
        [XmlElement(ElementName="custName")]
        public string CustName { get; set; } = String.Empty;
        [XmlElement(ElementName="ownerPhone")]
        public string OwnerPhone { get; set; } = String.Empty;
        [XmlElement(ElementName="rtbEst")]
        public string RtbEst { get; set; } = String.Empty;
        [XmlElement(ElementName="unloadedTimeEst")]
        public string UnloadedTimeEst { get; set; } = String.Empty;
        [XmlElement(ElementName="loadedTimeEst")]
        public string LoadedTimeEst { get; set; } = String.Empty;
        [XmlElement(ElementName="rtbTimeEst")]
        public string RtbTimeEst { get; set; } = String.Empty;
        [XmlElement(ElementName="eta")]
        public string Eta { get; set; } = String.Empty;
        [XmlElement(ElementName="portToPort")]
        public string PortToPort { get; set; } = String.Empty;
        [XmlElement(ElementName="forcedVIN")]
        public string ForcedVIN { get; set; } = String.Empty;
        [XmlElement(ElementName="odoMode")]
        public string OdoMode { get; set; } = String.Empty;
        /// <summary>
        /// Sent as plain text, not as the Alert type that models an alert element elsewhere in this
        /// namespace.
        /// </summary>
        [XmlElement(ElementName="alert")]
        public string Alert { get; set; } = String.Empty;
        [XmlElement(ElementName="driversLicense")]
        public string DriversLicense { get; set; } = String.Empty;
        [XmlElement(ElementName="driversLicenseState")]
        public string DriversLicenseState { get; set; } = String.Empty;
        [XmlElement(ElementName="jobDesc")]
        public string JobDesc { get; set; } = String.Empty;
        [XmlElement(ElementName="incompleteWarning")]
        public string IncompleteWarning { get; set; } = String.Empty;
        [XmlElement(ElementName="autoClubApprovedExtras")]
        public string AutoClubApprovedExtras { get; set; } = String.Empty;
        [XmlElement(ElementName="autoClubContact")]
        public string AutoClubContact { get; set; } = String.Empty;
        [XmlElement(ElementName="memberExpDate")]
        public string MemberExpDate { get; set; } = String.Empty;
        [XmlElement(ElementName="memberFirstName")]
        public string MemberFirstName { get; set; } = String.Empty;
        [XmlElement(ElementName="memberLastName")]
        public string MemberLastName { get; set; } = String.Empty;
        [XmlElement(ElementName="referenceNumber")]
        public string ReferenceNumber { get; set; } = String.Empty;

        /// <summary>
        /// Type of call
        /// </summary>
        [XmlIgnore]
        public CallType CallType { get; set; }
        /// <summary>
        /// Shadow property for CallType, converted the same way as transType.
        /// </summary>
        [XmlElement(ElementName="callType")]
        public string CallTypeAsString
        {
            get => CallType.GetCode();
            set => CallType = value.GetRangerEnumValueFromCode<CallType>();
        }

        /// <summary>
        /// The three nested objects have no initializer, so they stay null until set. XmlSerializer
        /// then omits their elements entirely, unlike the text fields, which always appear.
        /// </summary>
        [XmlElement(ElementName="ownerAddress")]
        public OwnerAddress OwnerAddress { get; set; }

        [XmlElement(ElementName="police")]
        public Police Police { get; set; }

        [XmlElement(ElementName="gps")]
        public CallGPS CallGPS { get; set; }

        [XmlElement(ElementName="autoClub")]
        public string AutoClub { get; set; } = String.Empty;

        /// <summary>
        /// XmlSerializer needs this public parameterless constructor to create a Call while
        /// reading.
        /// </summary>
        public Call() {}
    }
}
