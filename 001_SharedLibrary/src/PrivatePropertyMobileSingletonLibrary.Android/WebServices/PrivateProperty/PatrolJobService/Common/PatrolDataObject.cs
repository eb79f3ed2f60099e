/*
 * Holds one patrol job as returned by the patrol job service. It combines job, assignment, lot
 * address, account and lot property details. No property is initialized, so any field missing from
 * a response keeps its type's default: 0, false or null.
 */
using System;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class PatrolDataObject : BaseJsonObject
    {
        public PatrolDataObject() : base()
        {
            Logger.Trace("[PatrolDataObject:PatrolDataObject]");
        }

        public int id { get; set; }
        public int companyID { get; set; }
        public int lotID { get; set; }
        public int companyLotID { get; set; }
        /// <summary>
        /// Nullable dates let a missing or null time stay null instead of becoming
        /// DateTime.MinValue.
        /// </summary>
        public DateTime? createTime { get; set; }
        public string jobDescription { get; set; }
        public string reason { get; set; }
        public string notes { get; set; }
        public DateTime? scheduledDate { get; set; }
        public string status { get; set; }
        public string assignmentStatus { get; set; }
        public string assignedUsername { get; set; }
        /// <summary>
        /// assignedSessionID is nullable, unlike the non-null integer identifiers above it.
        /// </summary>
        public int? assignedSessionID { get; set; }
        public bool isDeleted { get; set; }
        public string physicalAddress { get; set; }
        public string physicalAddress1 { get; set; }
        public string physicalCity { get; set; }
        public string physicalState { get; set; }
        public string physicalZip { get; set; }
        public string physicalPhone { get; set; }
        /// <summary>
        /// Coordinates are stored as strings, as elsewhere in these payloads, so callers must parse
        /// them before any numeric use.
        /// </summary>
        public string physicalLatitude { get; set; }
        public string physicalLongitude { get; set; }
        public string lotName { get; set; }
        public string propertyName { get; set; }
        public int acctID { get; set; }
        public string accountCode { get; set; }
        public string accountName { get; set; }
        public bool patrolFlag { get; set; }
        public int patrolPriority { get; set; }
        public string zone { get; set; }
        public bool parkingGarageFlag { get; set; }
        /// <summary>
        /// Garage height is split into feet and inches, for example 7 and 6 for 7 ft 6 in, and both
        /// parts are nullable.
        /// </summary>
        public int? parkingGarageHeightFeet { get; set; }
        public int? parkingGarageHeightInches { get; set; }
        public bool permitsRequiredFlag { get; set; }
        public bool lotSecurityFlag { get; set; }
        public string truckEntryPreferredStreet { get; set; }
        public string customerPickupPreferredLot { get; set; }
        public string policeJurisdiction { get; set; }
        public string policeJurisdictionPhone { get; set; }
        public bool numberedSpacesFlag { get; set; }
        /// <summary>
        /// Counts are nullable, so an unknown count is different from zero.
        /// </summary>
        public int? numberOfSpaces { get; set; }
        public int? numberOfVehicles { get; set; }
        public string lotNotes { get; set; }
        public bool mappingAvailableFlag { get; set; }
        public string username { get; set; }
    }
}
