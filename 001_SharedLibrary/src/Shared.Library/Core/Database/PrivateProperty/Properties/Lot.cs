/*
 * Defines the SQLite row for a parking lot. It has a local auto-increment key, three indexed long
 * IDs for lookups, and many descriptive, security, address and summary columns, most of which are
 * plain values with no logic. The one method, GetFormattedParkingGarageHeight, turns the garage
 * flag and the nullable feet and inches columns into a readable clearance string.
 */
using BririDex.Shared.Core.Database;
using QuameFen.Shared.Core.Database.PrivateProperty.Common;
using SQLite;
using System;
using System.Text;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class Lot : BaseTable, ICompanyLotID
    {
        /// <summary>
        /// Key assigned by the local database on insert, separate from the LotID and CompanyLotID
        /// values carried as data.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int LotInternalID { get; set; }

        /// <summary>
        /// Indexed so lookups by this ID don't scan the table; the same applies to LotID and
        /// PropertyID below.
        /// </summary>
        [Indexed]
        public long CompanyLotID { get; set; }

        [Indexed]
        public long LotID { get; set; }

        [Indexed]
        public long PropertyID { get; set; }

        public long CompanyID { get; set; }
        public int Priority { get; set; }
        public string Name { get; set; }
        public string AccountID { get; set; }
        public bool PatrolFlag { get; set; }
        public int PatrolPriority { get; set; }
        public string Zone { get; set; }
        public bool TemporaryHoldFlag { get; set; }
        /// <summary>
        /// The hold window dates are nullable and are not checked against TemporaryHoldFlag or
        /// against each other here.
        /// </summary>
        public DateTime? TemporaryHoldStartDate { get; set; }
        public DateTime? TemporaryHoldEndDate { get; set; }
        public bool ParkingGarageFlag { get; set; }
        /// <summary>
        /// A null feet value makes the formatted height "Unknown"; a null inches value only drops
        /// the inches part.
        /// </summary>
        public int? ParkingGarageHeightFeet { get; set; }
        public int? ParkingGarageHeightInches { get; set; }
        public bool PermitsRequiredFlag { get; set; }
        public bool LotSecurityFlag { get; set; }
        public bool CamerasFlag { get; set; }
        public bool GuardedFlag { get; set; }
        public bool GatedFlag { get; set; }
        public bool OtherSecurityFlag { get; set; }
        public string TruckEntryPreferredStreet { get; set; }
        public string CustomerPickupPreferredLot { get; set; }
        public string PoliceJurisdiction { get; set; }
        public string PoliceJurisdictionPhone { get; set; }
        public bool NumberedSpacesFlag { get; set; }
        /// <summary>
        /// Space and vehicle counts are stored as text, so numeric comparisons need parsing first.
        /// </summary>
        public string NumberOfSpaces { get; set; }
        public string NumberOfVehicles { get; set; }
        public string Notes { get; set; }
        public bool MappingAvailableFlag { get; set; }
        public string ScheduleDaysOfWeek { get; set; }
        public string SchedulePeriod { get; set; }
        public string PhysicalAddress { get; set; }
        public string PhysicalAddress1 { get; set; }
        public string PhysicalCity { get; set; }
        public string PhysicalState { get; set; }
        public string PhysicalZip { get; set; }
        public string PhysicalPhone { get; set; }
        public double? PhysicalLatitude { get; set; }
        public double? PhysicalLongitude { get; set; }
        public bool CorporateApprovalFlag { get; set; }
        public bool BusinessUnitApprovalFlag { get; set; }
        public bool PropertyApprovalFlag { get; set; }
        public string PropertyName { get; set; }
        public int BusinessUnitID { get; set; }
        public string BusinessUnitName { get; set; }
        public int CorporationID { get; set; }
        public string CorporationName { get; set; }
        public long SummaryCountWaiting { get; set; }
        public long SummaryCountViolation { get; set; }
        /// <summary>
        /// Non-nullable, so a row that never had summary counts set holds DateTime.MinValue here.
        /// </summary>
        public DateTime SummaryCountTimestamp { get; set; }

        /// <summary>
        /// Returns "None" when ParkingGarageFlag is false and "Unknown" when the flag is set but
        /// feet is null, even if inches has a value; for example 7 feet and 6 inches gives "7 feet,
        /// 6 inches", and 1 foot with no inches gives "1 foot".
        /// </summary>
        public string GetFormattedParkingGarageHeight()
        {
            StringBuilder oBuilder = new StringBuilder();

            if (ParkingGarageFlag)
            {
                if (ParkingGarageHeightFeet.HasValue)
                {
                    oBuilder.Append(ParkingGarageHeightFeet.Value).Append(" ");

                    // Only exactly 1 takes the singular, so 0 shows as "0 feet"; inches follow the
                    // same rule below.
                    if (ParkingGarageHeightFeet.Value != 1)
                    {
                        oBuilder.Append("feet");
                    }
                    else
                    {
                        oBuilder.Append("foot");
                    }

                    if (ParkingGarageHeightInches.HasValue)
                    {
                        oBuilder.Append(", ").Append(ParkingGarageHeightInches.Value).Append(" ");

                        if (ParkingGarageHeightInches.Value != 1)
                        {
                            oBuilder.Append("inches");
                        }
                        else
                        {
                            oBuilder.Append("inch");
                        }
                    }
                }
                else
                {
                    oBuilder.Append("Unknown");
                }
            }
            else
            {
                oBuilder.Append("None");
            }

            return oBuilder.ToString();
        }
    }
}
