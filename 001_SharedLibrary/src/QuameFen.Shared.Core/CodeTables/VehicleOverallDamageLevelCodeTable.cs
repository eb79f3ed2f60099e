/*
 * Lists five overall damage levels from 0 to 100 in steps of 25. It also provides a static mapping
 * that snaps any number onto one of those levels. The mapping rounds up to the next level, so a
 * value between two levels lands on the higher one, and the table and the mapping share the same
 * constants.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.Shared.Core.CodeTables
{
    public class VehicleOverallDamageLevelCodeTable : CodeTable<string, long>
    {
        /// <summary>
        /// Constants.
        /// </summary>
        protected const long LEVEL_NONE = 0;
        protected const long LEVEL_MINOR = 25;
        protected const long LEVEL_MODERATE = 50;
        protected const long LEVEL_MAJOR = 75;
        protected const long LEVEL_EXTENSIVE = 100;

        /// <summary>
        /// Constructor.
        /// </summary>
        public VehicleOverallDamageLevelCodeTable()
        {
            this.Add(new CodeTableElement<string, long>("None", LEVEL_NONE, 100));
            this.Add(new CodeTableElement<string, long>("Minor/cosmetic", LEVEL_MINOR, 200));
            this.Add(new CodeTableElement<string, long>("Moderate/body", LEVEL_MODERATE, 300));
            this.Add(new CodeTableElement<string, long>("Major/mechanical", LEVEL_MAJOR, 400));
            this.Add(new CodeTableElement<string, long>("Extensive", LEVEL_EXTENSIVE, 500));
        }

        /// <summary>
        /// Converts the original damage level into the new value.
        /// </summary>
        public static long MapOverallDamageLevel(long lOriginalDamageLevel)
        {
            long lNewDamageLevel;

            // Each test is an upper bound, checked from the lowest up. For example: 0 or below
            // gives 0, 10 gives 25, 25 stays 25, 26 gives 50, and anything over 75, including 250,
            // gives 100.
            if (lOriginalDamageLevel <= LEVEL_NONE)
            {
                lNewDamageLevel = LEVEL_NONE;
            }
            else if (lOriginalDamageLevel <= LEVEL_MINOR)
            {
                lNewDamageLevel = LEVEL_MINOR;
            }
            else if (lOriginalDamageLevel <= LEVEL_MODERATE)
            {
                lNewDamageLevel = LEVEL_MODERATE;
            }
            else if (lOriginalDamageLevel <= LEVEL_MAJOR)
            {
                lNewDamageLevel = LEVEL_MAJOR;
            }
            else
            {
                lNewDamageLevel = LEVEL_EXTENSIVE;
            }

            // Both values are traced after the mapping, so each call writes two log lines.
            Logger.Trace("[VehicleOverallDamageLevelCodeTable:MapDamageLevel] lOriginalDamageLevel=" + lOriginalDamageLevel.ToString());
            Logger.Trace("[VehicleOverallDamageLevelCodeTable:MapDamageLevel] lNewDamageLevel=" + lNewDamageLevel.ToString());

            return lNewDamageLevel;
        }
    }
}
