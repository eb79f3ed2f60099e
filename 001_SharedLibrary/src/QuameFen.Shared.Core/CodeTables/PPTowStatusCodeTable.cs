/*
 * Builds the list of tow statuses a user may pick: all eight when no current status is given,
 * otherwise only the ones this constructor allows after that status. Each entry pairs a display
 * name with a numeric code and a third argument that rises by ten per entry within one list.
 * IsEditable depends only on what the constructor added, so the argument passed in decides it.
 */
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    public class PPTowStatusCodeTable : CodeTable<string, long>
    {
        /// <summary>
        /// Constants.
        /// </summary>
        public const long STATUS_NONE = 0;
        public const long STATUS_ENROUTE = 1002;
        public const long STATUS_ARRIVED = 1003;
        public const long STATUS_HOOKED = 1005;
        public const long STATUS_DROPPED = 1018;
        public const long STATUS_PRICING = 1019;
        public const long STATUS_CLEAR = 1007;
        public const long STATUS_QUICKCLEAR = 1006;

        /// <summary>
        /// Constructor.
        /// </summary>
        public PPTowStatusCodeTable(long? lCurrentStatus = null)
        {
            Logger.Trace("[PPTowStatusCodeTable:PPTowStatusCodeTable] sCurrentStatus=" + StringUtilities.ForceString((object)lCurrentStatus, "NULL!!"));

            // With no current status the full list is built. Codes do not follow add order, e.g.
            // Clear (1007) comes after Pricing (1019).
            if (lCurrentStatus == null)
            {
                this.Add(new CodeTableElement<string, long>("None", STATUS_NONE, 10));
                this.Add(new CodeTableElement<string, long>("Enroute", STATUS_ENROUTE, 20));
                this.Add(new CodeTableElement<string, long>("Arrived", STATUS_ARRIVED, 30));
                this.Add(new CodeTableElement<string, long>("Hooked", STATUS_HOOKED, 40));
                this.Add(new CodeTableElement<string, long>("Dropped", STATUS_DROPPED, 50));
                this.Add(new CodeTableElement<string, long>("Pricing", STATUS_PRICING, 60));
                this.Add(new CodeTableElement<string, long>("Clear", STATUS_CLEAR, 70));
                this.Add(new CodeTableElement<string, long>("Quick Clear", STATUS_QUICKCLEAR, 80));
            }
            else if (lCurrentStatus == STATUS_NONE)
            {
                // From None (0) only Hooked is offered. Enroute, Arrived, Pricing, Clear and Quick
                // Clear match no branch and leave the table empty.
                this.Add(new CodeTableElement<string, long>("Hooked", STATUS_HOOKED, 10));
            }
            else if (lCurrentStatus == STATUS_HOOKED)
            {
                this.Add(new CodeTableElement<string, long>("Dropped", STATUS_DROPPED, 10));
                this.Add(new CodeTableElement<string, long>("Quick Clear", STATUS_QUICKCLEAR, 20));
            }
            else if (lCurrentStatus == STATUS_DROPPED)
            {
                this.Add(new CodeTableElement<string, long>("Quick Clear", STATUS_QUICKCLEAR, 10));
            }
        }

        public bool IsEditable()
        {
            // Null, None, Hooked and Dropped each add at least one entry and give true; any other
            // status adds zero and gives false.
            return this.Count > 0;
        }
    }
}
