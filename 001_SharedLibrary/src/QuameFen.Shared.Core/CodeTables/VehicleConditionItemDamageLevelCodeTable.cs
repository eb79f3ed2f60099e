/*
 * Lists five per-item damage levels, None to Extensive, stored as the string codes "10" to "50"
 * with third arguments 100 to 500. The labels match the overall damage table, whose values are the
 * longs 0 to 100.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;


namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleConditionItemDamageLevelCodeTable : CodeTable<string, string>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleConditionItemDamageLevelCodeTable()
        {
            this.Add(new CodeTableElement<string, string>("None", "10", 100));
            this.Add(new CodeTableElement<string, string>("Minor/cosmetic", "20", 200));
            this.Add(new CodeTableElement<string, string>("Moderate/body", "30", 300));
            this.Add(new CodeTableElement<string, string>("Major/mechanical", "40", 400));
            this.Add(new CodeTableElement<string, string>("Extensive", "50", 500));
        }
    }
}
