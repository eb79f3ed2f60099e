/*
 * Defines the SQLite row for a violation and helpers that format its fields for display. The table
 * uses an auto-increment local key that is separate from the indexed server ViolationID and
 * OfflineID. A ViolationID of zero marks a record that exists only on the device. The formatting
 * helpers trim and combine several fields and fall back to a caller-supplied default when the
 * deciding fields are empty.
 */
namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    using System;
    using System.Text;

    using QuameFen.Shared.Core.Database.PrivateProperty.Common;
    using BririDex.Shared.Core.Database;
  	using BririDex.Shared.Core.Utilities;

    using SQLite;

    public class Violation : BaseTable, ILastAlertDateTime
    { 
    /// <summary>
    /// Zero is also the literal that IsOfflineViolation compares ViolationID against.
    /// </summary>
    public const Int64 INVALID_VIOLATION_ID = 0;

    /// <summary>
    /// Assigned by SQLite on insert and independent of ViolationID, so several local-only rows can
    /// all carry ViolationID 0.
    /// </summary>
    [PrimaryKey, AutoIncrement] 
    public Int32 ViolationInternalID { get; set; }

    [Indexed]
    public Int64 ViolationID { get; set; }

    /// <summary>
    /// Indexed but not unique, and used as a lookup key alongside ViolationID.
    /// </summary>
    [Indexed]
    public string OfflineID { get; set; }

    public string HistoricalOfflineID { get; set; }

    // Used to determine possible repeat SignalR messages when navigating back to Available Towing. Should
    // be updated whenever a call is received from the server (and processed!).
    public DateTime LastAlertDateTime { get; set; }

    // Data from the Towing Web Server, used for offline updates (sometimes we need information related to the job).
    public Int64 TowJobStatusID { get; set; }

    public DateTime TowJobStatusTime { get; set; }

    public Int64 TowJobLotID { get; set; }

    public string TowJobDriverNotes { get; set; }

	// Within Status=TOW JOB section
	public DateTime? LastApprovedSignatureDateTime { get; set; }
    public string TowJobDroppedFee { get; set; }
    public string TowJobTicketNumber { get; set; }

    public Int64 ViolationTypeID { get; set; }

    public Int64 PatrolJobID { get; set; }

    public Int64 CompanyID { get; set; }
    public Int64 CompanyLotID { get; set; }
    public Int64 VehicleID { get; set; }
    public Int64 SessionID { get; set; }
    public string Username { get; set; }
    public string Space { get; set; }
    public DateTime? StatusTime { get; set; }
    public string Category { get; set; }
    public string DriverNotes { get; set; }
    public string Latitude { get; set; }
    public string Longitude { get; set; }
    public string GpsTime { get; set; }

	// Vehicle Data
    public string VehicleYear { get; set; }
    public string VehicleColor { get; set; }
    public string VehicleMake { get; set; }
    public string VehicleModel { get; set; }
    public string Vin { get; set; }
    public string License { get; set; }
    public string LicenseState { get; set; }

	// Status
    public Int64 DisallowmentRuleID { get; set; }
    public string Status { get; set; }
    public bool WarningTagRequiredFlag { get; set; }
    public bool UserEntryFlag { get; set; }
    public bool PreapprovalRequiredFlag { get; set; }
    public bool AttendanceRequiredFlag { get; set; }
    public string GracePeriod { get; set; }
    public bool DocumentsAvailableFlag { get; set; }
    public DateTime? WarningTagTime { get; set; }
    public string PreapprovalUsername { get; set; }
    public DateTime? PreapprovalTime { get; set; }
	public DateTime? LastApprovalNoticeTime { get; set; }
    public DateTime CreatedDate { get; set; }
	public DateTime? OpportunityTime { get; set; }
	public string OpportunityTimeCalculated { get; set; }
    public DateTime? CancelledTime { get; set; }

	// Tow Job Data
    public Int32 TowJobID { get; set; }
    public Int32 TowJobHostStatusID { get; set; }
    public string TowJobHostStatusDescription { get; set; }
    public string TowJobAssignedDriverNumber { get; set; }
    public string TowJobAssignedDriverName { get; set; }
    public string TowJobAssignedTruckNumber { get; set; }

    public Boolean IsDeleted { get; set; }

    // Additional fields used only for use by the driver app
    public string LotName { get; set; }
    public string ViolationDescription { get; set; }
    public string JobStatus { get; set; }
    public string DriverUsername { get; set; }
	public string VehicleDescription { get; set; }

    public string CaseNumber { get; set; }
    public DateTime? CaseNumberTime { get; set; }

    public string Address1 { get; set; }
    public string City { get; set; }
    public string State { get; set; }
    public string Zip { get; set; }

    public Boolean IsTowNow { get; set; }
    public DateTime LastTowNowAlertDateTime { get; set; }

	/// <summary>
	/// Only null or zero-length text falls back to the default; a whitespace-only description is
	/// returned as it is.
	/// </summary>
	public string GetFormattedVehicleDescription(string sDefault="No Vehicle Description")
	{
	return( (VehicleDescription != null) && (VehicleDescription.Length > 0) ? VehicleDescription : sDefault );
		}
 
	/// <summary>
	/// Prefixes a dollar sign: "25" becomes "$25". Empty or null text returns the default, which is
	/// an empty string unless the caller passes another.
	/// </summary>
	public string GetFormattedDroppedFee(string sDefault="")
	{
	return( (TowJobDroppedFee != null) && (TowJobDroppedFee.Length > 0) ? ("$" + TowJobDroppedFee) : sDefault );
		}

	/// <summary>
	/// Both parts are trimmed first. Plate "P1" with state "ST" gives "P1 (ST)", and state alone
	/// gives "(ST)". Only when both are empty is the default returned.
	/// </summary>
	public string GetFormattedLicensePlate(string sDefault="No License Plate")
	{
	string sPlate = License.ForceString().Trim();
	string sState = LicenseState.ForceString().Trim();
	return( ((sPlate.Length > 0) || (sState.Length > 0)) ? string.Format("{0}{1}{2}{3}{4}", sPlate, sPlate.Length > 0 ? " " : "", sState.Length > 0 ? "(" : "", sState, sState.Length > 0 ? ")" : "") : sDefault );
		}

	/// <summary>
	/// Only Address1 decides the fallback, so a city or zip without Address1 still returns the
	/// default. For A, C, S and Z the result is "A", a newline, then "C, S Z".
	/// </summary>
	public string GetFormattedAddress(string sDefault="No Address")
	{
	string sAddress1 = Address1.ForceString().Trim();
	string sCity = City.ForceString().Trim();
	string sState = State.ForceString().Trim();
	string sZip = Zip.ForceString().Trim();
	return( (sAddress1.Length > 0) ? string.Format("{0}{1}{2}{3}{4}{5}{6}", sAddress1, sAddress1.Length > 0 ? "\n" : "", sCity, sCity.Length > 0 ? ", " : "", sState, sState.Length > 0 ? " " : "", sZip) : sDefault );
		}

	/// <summary>
	/// Builds the text from this record's four vehicle fields but does not assign it to
	/// VehicleDescription.
	/// </summary>
	public string GenerateVehicleDescription()
		{
		return( GenerateVehicleDescription( VehicleYear, VehicleColor, VehicleMake, VehicleModel ) );
		}

	/// <summary>
	/// Joins the non-blank parts, trimmed, in the order year, color, make, model. For example,
	/// "2010", null, " Ford " and "" give "2010 Ford", and all-blank input gives an empty string.
	/// </summary>
	public string GenerateVehicleDescription( string sYear, string sColor, string sMake, string sModel )
		{
		StringBuilder oBuf = new StringBuilder( );
		string[] sData = new string[] { sYear, sColor, sMake, sModel };
		for( int ii=0; ii < sData.Length; ii++ )
			{
			string sDatum = sData[ ii ];
			if( (sDatum != null) && (sDatum.Trim().Length > 0) )
				{
				// A space is added only before the second and later parts, so the result never
				// starts with a separator.
				if (oBuf.Length > 0) oBuf.Append( " " );
				oBuf.Append( sDatum.Trim() );
				}
			}
		return( oBuf.ToString() );
		}

	// Methods
	public bool IsOfflineViolation()
		{
		return( ViolationID == 0 );
		}

	/// <summary>
	/// Uses an exact, case-sensitive ordinal match, so "waiting" or "WAITING " with a trailing
	/// space returns false.
	/// </summary>
	public bool IsTowable()
		{
		return( Status.Equals( "WAITING" ) );
		}
	}
}
