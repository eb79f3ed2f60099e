/*
 * Offers a three-way Yes/No/Don't Know choice stored as the upper-case codes "YES", "NO" and "DK",
 * so an unknown answer stays distinct from No instead of being forced into a boolean.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleConditionSummaryDrivableCodeTable : CodeTable<string, string>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleConditionSummaryDrivableCodeTable()
        {
            this.Add(new CodeTableElement<string, string>("Yes", "YES"));
            this.Add(new CodeTableElement<string, string>("No", "NO"));
            this.Add(new CodeTableElement<string, string>("Don't Know", "DK"));
        }
    }
}
