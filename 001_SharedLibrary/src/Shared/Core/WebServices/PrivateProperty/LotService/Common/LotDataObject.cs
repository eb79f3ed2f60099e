/*
 * Describes one lot record as a property bag with no logic. It mixes typed IDs and flags, nullable
 * dates and heights, and several counts and coordinates held as strings, together with the names
 * and IDs of the lot's property, business unit and corporation.
 */
using System;

using Newtonsoft.Json;

using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LotService.Common
{
	// https://newtonsoft.com/json/help/html/ConvertJSONtoDynamicObject.htm
	public class LotDataObject : BaseJsonObject
	{
		/// <summary>
		/// A plain string named exactly __type; nothing in this class interprets it.
		/// </summary>
		public string __type { get; set; }

		public long id { get; set; }
		public long companyID { get; set; }
		public long companyLotID { get; set; }
		public int priority { get; set; }
		public string name { get; set; }
		public string physicalAddress { get; set; }
		public string physicalAddress1 { get; set; }
		public string physicalCity { get; set; }
		public string physicalState { get; set; }
		public string physicalZip { get; set; }
		public string physicalPhone { get; set; }
		/// <summary>
		/// Coordinates are strings, so any distance or map calculation must parse them first and
		/// must cope with null or empty values.
		/// </summary>
		public string physicalLatitude { get; set; }
		public string physicalLongitude { get; set; }
		public int acctID { get; set; }
		public bool patrolFlag { get; set; }
		public int patrolPriority { get; set; }
		public string zone { get; set; }
		public bool temporaryHoldFlag { get; set; }
		/// <summary>
		/// Both hold-period dates are nullable and independent of temporaryHoldFlag; the class does
		/// not keep them consistent with the flag.
		/// </summary>
		public DateTime? temporaryHoldStartDate { get; set; }
		public DateTime? temporaryHoldEndDate { get; set; }
		public bool parkingGarageFlag { get; set; }
		/// <summary>
		/// Feet and inches are separate nullable ints, and either can be null while the other has a
		/// value. Code that combines them, such as 7 and 6 into 90 total inches, must handle each
		/// case.
		/// </summary>
		public int? parkingGarageHeightFeet { get; set; }
		public int? parkingGarageHeightInches { get; set; }
		public bool permitsRequiredFlag { get; set; }
		public bool lotSecurityFlag { get; set; }

    public bool camerasFlag { get; set; }
    public bool guardedFlag { get; set; }
    public bool gatedFlag { get; set; }
    public bool otherSecurityFlag { get; set; }

    public string truckEntryPreferredStreet { get; set; }
    public string customerPickupPreferredLot { get; set; }
    public string policeJurisdiction { get; set; }
    public string policeJurisdictionPhone { get; set; }

    public bool numberedSpacesFlag { get; set; }
    /// <summary>
    /// These counts are stored as strings, unlike the numeric fields elsewhere, so parse them
    /// before comparing.
    /// </summary>
    public string numberOfSpaces { get; set; }
    public string numberOfVehicles { get; set; }

    public string notes { get; set; }

    public bool mappingAvailableFlag { get; set; }

    public string scheduleDaysOfWeek { get; set; }
    public string schedulePeriod { get; set; }

    public bool corporateApprovalFlag { get; set; }
    public bool businessUnitApprovalFlag { get; set; }
		public bool propertyApprovalFlag { get; set; }

    /// <summary>
    /// propertyID, businessUnitID and corporationID are int, while the lot's own IDs are long.
    /// </summary>
    public int propertyID { get; set; }
    public string propertyName { get; set; }

    public int businessUnitID { get; set; }
    public string businessUnitName { get; set; }

    public int corporationID { get; set; }
    public string corporationName { get; set; }
  }
}
