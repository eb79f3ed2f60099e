/*
 * Defines the SQLite row for one vehicle make and model pair, with both columns indexed for
 * lookups.
 */
using BririDex.Shared.Core.Database;
using SQLite;

namespace QuameFen.Shared.Core.Database.VehicleMakesModels
{
    public class VehicleMakeModel : BaseTable
    {
        [PrimaryKey, AutoIncrement]
        public int VehicleMakeModelID { get; set; }

        [Indexed]
        public string Make { get; set; }

        [Indexed]
        public string Model { get; set; }
    }
}
