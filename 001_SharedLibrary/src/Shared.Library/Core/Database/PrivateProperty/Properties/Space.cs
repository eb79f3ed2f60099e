/*
 * Defines the SQLite row for a single parking space, keyed locally and linked to its lot through
 * the indexed LotID.
 */
using BririDex.Shared.Core.Database;
using SQLite;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public class Space : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int SpaceInternalID { get; set; }

        [Indexed]
        public long SpaceID { get; set; }

        /// <summary>
        /// Indexed so the spaces of one lot can be fetched without scanning the table.
        /// </summary>
        [Indexed]
        public long LotID { get; set; }

        public string Name { get; set; }
        /// <summary>
        /// Coordinates are non-nullable, unlike the nullable ones on Lot and Property, so a missing
        /// position reads as 0.
        /// </summary>
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }
}
