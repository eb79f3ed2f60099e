/*
 * Holds one local copy of a patrol job as a SQLite table row, with its lot address, location,
 * client account, lot features and assignment state stored as flat columns. The class implements
 * the ICompanyLotID and ILastAlertDateTime interfaces through its CompanyLotID and
 * LastAlertDateTime properties.
 */
using System;
using SQLite;

using BririDex.Shared.Core.Database;
using BririDex.Shared.Core.Utilities;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Patrols
{
    public class Patrol : BaseTable, Common.ICompanyLotID, Common.ILastAlertDateTime
    {
		/// <summary>
		/// A local auto-incremented key, separate from PatrolJobID and the other IDs on the row.
		/// </summary>
		[PrimaryKey, AutoIncrement]
		public int PatrolInternalID { get; set; }

		/// <summary>
		/// PatrolJobID, CompanyLotID and LotID are indexed so that lookups by these IDs use an
		/// index.
		/// </summary>
		[Indexed]
		public long PatrolJobID { get; set; }

		[Indexed]
		public long CompanyLotID { get; set; }

		[Indexed]
		public long LotID { get; set; }

		public DateTime ReceivedDate { get; set; }

		// Last internal status
		public string Status { get; set; }
		/// <summary>
		/// Nullable, unlike LastAlertDateTime, so a status can be stored without a time.
		/// </summary>
		public DateTime? StatusTime { get; set; }
	
		/// <summary>
		/// Non-nullable, so a row that has never had an alert holds DateTime.MinValue.
		/// </summary>
		public DateTime LastAlertDateTime { get; set; }

		public int CompanyID { get; set; }

		public DateTime? CreateTime { get; set; }

		public string JobDescription { get; set; }

		public string Reason { get; set; }

		public string Notes { get; set; }

		public DateTime? ScheduledDate { get; set; }

		public string AssignmentStatus { get; set; }

		public string AssignedUsername { get; set; }

		public int? AssignedSessionID { get; set; }

		public bool IsDeleted { get; set; }

		// Lot Address

		public string PhysicalAddress { get; set; }
		public string PhysicalAddress1 { get; set; }
		public string PhysicalCity { get; set; }
		public string PhysicalState { get; set; }
		public string PhysicalZip { get; set; }
		public string PhysicalPhone { get; set; }


		// Location Info
		public string PhysicalLatitude { get; set; }
		/// <summary>
		/// Latitude and longitude are stored as text, so they must be parsed before any numeric
		/// use.
		/// </summary>
		public string PhysicalLongitude { get; set; }

		public string LotName { get; set; }
		public string PropertyName { get; set; }

		// Client Info:
		public int AcctID { get; set; }

		public string AccountCode { get; set; }

		public string AccountName { get; set; }


		// Patrol properties:

		public bool PatrolFlag { get; set; }

		public int PatrolPriority { get; set; }


		// Zone

		public string Zone { get; set; }


		// More:

		public bool ParkingGarageFlag { get; set; }


		/// <summary>
		/// The garage clearance is split across two nullable columns for feet and inches, and
		/// either one can be missing.
		/// </summary>
		public int? ParkingGarageHeightFeet { get; set; }
		public int? ParkingGarageHeightInches { get; set; }


		public bool PermitsRequiredFlag { get; set; }

		public bool LotSecurityFlag { get; set; }


		public string TruckEntryPreferredStreet { get; set; }

		public string CustomerPickupPreferredLot { get; set; }


		public string PoliceJurisdiction { get; set; }
		public string PoliceJurisdictionPhone { get; set; }


		public bool NumberedSpacesFlag { get; set; }

		public int? NumberOfSpaces { get; set; }

		public int? NumberOfVehicles { get; set; }

		public string LotNotes { get; set; }


		// More Admin properties:

		public bool MappingAvailableFlag { get; set; }


		public string Username { get; set; }
	}
}
