/*
 * Builds the set of statuses a lot patrol may be moved to next, chosen from its current status
 * code. The constructor uppercases the code, picks one branch and adds elements of display label,
 * status code and sort value. Sort values rise in steps of 10, so choices list in workflow order.
 */
using System;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    public class LotPatrolStatusCodeTable : CodeTable<string, string>
    {
        /// <summary>
        /// Constants.
        /// </summary>
        public const string STATUS_ASSIGNED = "ASSIGNED";
        public const string STATUS_UNASSIGNED = "UNASSIGNED";
        public const string STATUS_ENROUTE = "ENROUTE";
        /// <summary>
        /// Codes starting with '@' are the virtual variants, shown with a "(Virtual)" label in the
        /// full list below.
        /// </summary>
        public const string STATUS_ARRIVED_VIRTUAL = "@ARRIVED";
        public const string STATUS_ARRIVED = "ARRIVED";
        public const string STATUS_DEPARTED_VIRTUAL = "@DEPARTED";
        public const string STATUS_CLEAR = "CLEAR";
        public const string STATUS_CANCEL = "CANCEL";

        /// <summary>
        /// Constructor.
        /// </summary>
        public LotPatrolStatusCodeTable(string sCurrentStatus = null)
        {
            // Uppercasing here makes every comparison below case-insensitive, so "enroute" matches
            // STATUS_ENROUTE.
            sCurrentStatus = StringUtilities.ForceString(sCurrentStatus).ToUpper();
            Logger.Trace("[LotPatrolStatusCodeTable:LotPatrolStatusCodeTable] sCurrentStatus=" + sCurrentStatus);

            // From ASSIGNED a patrol may go enroute, arrive directly or clear.
            if (sCurrentStatus.ToUpper().Equals(STATUS_ASSIGNED))
            {
                this.Add(new CodeTableElement<string, string>("Enroute", STATUS_ENROUTE, 10));
                this.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 20));
                this.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 30));
            }
            else if (sCurrentStatus.ToUpper().Equals(STATUS_ENROUTE) || sCurrentStatus.ToUpper().Equals(STATUS_ARRIVED_VIRTUAL))
            {
                // ENROUTE and its virtual arrival share the same next steps: Arrived (10), then
                // Clear (20).
                this.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 10));
                this.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 20));
            }
            else if (sCurrentStatus.ToUpper().Equals(STATUS_ARRIVED) || sCurrentStatus.ToUpper().Equals(STATUS_DEPARTED_VIRTUAL))
            {
                // Once arrived, or virtually departed, clearing is the only move left.
                this.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 10));
            }
            else if (!sCurrentStatus.ToUpper().Equals(STATUS_UNASSIGNED) && !sCurrentStatus.ToUpper().Equals(STATUS_CLEAR) && !sCurrentStatus.ToUpper().Equals(STATUS_CANCEL))
            {
                // Any unrecognized code gets all seven statuses. UNASSIGNED, CLEAR and CANCEL
                // match no branch, so their table stays empty.
                this.Add(new CodeTableElement<string, string>("Assigned", STATUS_ASSIGNED, 10));
                this.Add(new CodeTableElement<string, string>("Unassigned", STATUS_UNASSIGNED, 20));
                this.Add(new CodeTableElement<string, string>("Enroute", STATUS_ENROUTE, 30));
                this.Add(new CodeTableElement<string, string>("Arrived", STATUS_ARRIVED, 40));
                this.Add(new CodeTableElement<string, string>("Arrived (Virtual)", STATUS_ARRIVED_VIRTUAL, 50));
                this.Add(new CodeTableElement<string, string>("Departed (Virtual)", STATUS_DEPARTED_VIRTUAL, 60));
                this.Add(new CodeTableElement<string, string>("Clear", STATUS_CLEAR, 70));
            }
        }
    }
}
