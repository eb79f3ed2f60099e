/*
 * Builds the list of violation statuses a user may pick: every listed status when no current
 * status is given, otherwise only the follow-on statuses allowed from that one. The current status
 * is upper-cased before each comparison, so "waiting" and "WAITING" both select the Waiting
 * branch. A status with no branch, such as Fixed or New, produces an empty table, which IsEditable
 * reports as false.
 */
using System;
using BririDex.Shared.Core.CodeTables;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.CodeTables
{
    public class PPViolationStatusCodeTable : CodeTable<string, string>
    {
        /// <summary>
        /// Constants.
        /// </summary>
        public const string STATUS_DISALLOWED = "DISALLOWED";
        public const string STATUS_INFRACTION = "INFRACTION";
        public const string STATUS_TAGGED = "TAGGED";
        /// <summary>
        /// The stored code is the shortened "OPPORTUN". A caller passing "Opportunity" gets
        /// "OPPORTUNITY" after upper-casing, matches no branch and gets an empty table.
        /// </summary>
        public const string STATUS_OPPORTUNITY = "OPPORTUN";
        public const string STATUS_VALIDATED = "VALIDATED";
        public const string STATUS_WAITING = "WAITING";
        public const string STATUS_DISPATCH = "DISPATCH";
        public const string STATUS_FIXED = "FIXED";
        public const string STATUS_MISSING = "MISSING";
        public const string STATUS_CANCELLED = "CANCELLED";
        public const string STATUS_TICKETED = "TICKETED";
        public const string STATUS_WARNING = "WARNING";
        public const string STATUS_NEW = "NEW";
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public PPViolationStatusCodeTable(string sCurrentStatus = null)
        {
            Logger.Trace("[PPViolationStatusCodeTable:PPViolationStatusCodeTable] sCurrentStatus=" + StringUtilities.ForceString(sCurrentStatus, "NULL!!"));

            // Null is tested first because every later branch calls ToUpper on the argument.
            if (sCurrentStatus == null)
            {
                this.Add(new CodeTableElement<string, string>("Disallowed", STATUS_DISALLOWED, 10));
                this.Add(new CodeTableElement<string, string>("Infraction", STATUS_INFRACTION, 20));
                this.Add(new CodeTableElement<string, string>("Tagged", STATUS_TAGGED, 30));
                this.Add(new CodeTableElement<string, string>("Opportunity", STATUS_OPPORTUNITY, 40));
                this.Add(new CodeTableElement<string, string>("Validated", STATUS_VALIDATED, 50));
                this.Add(new CodeTableElement<string, string>("Waiting", STATUS_WAITING, 60));
                this.Add(new CodeTableElement<string, string>("Dispatch", STATUS_DISPATCH, 70));
                this.Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 80));
                this.Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 90));
                this.Add(new CodeTableElement<string, string>("Cancelled", STATUS_CANCELLED, 100));
                this.Add(new CodeTableElement<string, string>("New", STATUS_NEW, 110));
            }
			else if (sCurrentStatus.ToUpper().Equals(STATUS_INFRACTION))
			{
                // In each branch the third argument restarts at 10 and rises by ten per entry in
                // add order.
                this.Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
                this.Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
                this.Add(new CodeTableElement<string, string>("Tagged", STATUS_TAGGED, 30));
			}
			else if (sCurrentStatus.ToUpper().Equals(STATUS_OPPORTUNITY))
			{
                // Opportunity shares Fixed and Missing with Infraction but offers Validated in
                // place of Tagged.
                this.Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
                this.Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
				this.Add(new CodeTableElement<string, string>("Validated", STATUS_VALIDATED, 30));
			}
			else if (sCurrentStatus.ToUpper().Equals(STATUS_WAITING))
			{
				// Waiting offers only Fixed and Missing, the two choices Infraction and
				// Opportunity also start with.
				this.Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
				this.Add(new CodeTableElement<string, string>("Missing", STATUS_MISSING, 20));
			}
            else if (sCurrentStatus.ToUpper().Equals(STATUS_VALIDATED))
            {
                // Validated can only move to Fixed. Fixed is the one choice present in every
                // non-null branch.
                this.Add(new CodeTableElement<string, string>("Fixed", STATUS_FIXED, 10));
            }
        }

        public bool IsEditable()
        {
            // Example: a current status of "Tagged" matches no branch, so Count is 0 and this
            // returns false.
            return this.Count > 0;
        }
    }
}
