/*
 * Defines the SQLite row for a property. It has a local auto-increment key, an indexed PropertyID
 * for lookups, address and coordinate columns, and business unit and corporation IDs with their
 * names.
 */
using BririDex.Shared.Core.Database;
using SQLite;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class Property : BaseTable
    {
        /// <summary>
        /// Local key assigned on insert, distinct from the indexed PropertyID used to match rows.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int PropertyInternalID { get; set; }

        [Indexed]
        public long PropertyID { get; set; }

        /// <summary>
        /// Company ID is an int here, while Lot stores CompanyID as a long.
        /// </summary>
        public int CompanyId { get; set; }
        public string PhysicalAddressLine1 { get; set; }
        public string PhysicalAddressLine2 { get; set; }
        public string PhysicalCity { get; set; }
        public string PhysicalState { get; set; }
        public string PhysicalZip { get; set; }
        public string PhysicalPhone { get; set; }
        public double? PhysicalLatitude { get; set; }
        public double? PhysicalLongitude { get; set; }
        public string Name { get; set; }
        public int BusinessUnitID { get; set; }
        public string BusinessUnitName { get; set; }
        public int CorporationID { get; set; }
        public string CorporationName { get; set; }
    }
}
