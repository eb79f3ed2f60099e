/*
 * Remembers violation IDs added within a two-minute window that restarts on each add.
 * RecentlyUpdated clears stale entries before appending. IsRecentlyUpdated answers false once the
 * window has lapsed, even while the list still holds the ID.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.Database;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Violations
{
    public class ViolationRecentUpdatesList : List<long>
    {
        protected const int SECONDS_TO_KEEP_LIST = 120; /*2 mins*/

        protected DateTime LastUpdatedTimestamp { get; set; }

        public ViolationRecentUpdatesList() : base()
        {
            Logger.Trace("[ViolationRecentUpdatesList:ViolationRecentUpdatesList]");

            // MinValue makes the first RecentlyUpdated call treat the list as stale.
            this.LastUpdatedTimestamp = DateTime.MinValue;
        }

        public void RecentlyUpdated(long lViolationID)
        {
            DateTime oNow = DateTime.Now;

            // The window is shared by all entries: adds at 0s and 100s keep both IDs until 220s.
            if ((oNow - this.LastUpdatedTimestamp).TotalSeconds > SECONDS_TO_KEEP_LIST)
            {
                //--- Stale. Clear it out....
                base.Clear();
            }

            // A duplicate ID is appended again, not skipped.
            base.Add(lViolationID);
            this.LastUpdatedTimestamp = oNow;

            Logger.Trace("[ViolationRecentUpdatesList:RecentlyUpdated] lViolationID=" + lViolationID);
            Logger.Trace("[ViolationRecentUpdatesList:RecentlyUpdated] this=" + String.Concat(this.Select(o => o.ToString())));
        }

        public bool IsRecentlyUpdated(long lViolationID)
        {
            Logger.Trace("[ViolationRecentUpdatesList:IsRecentlyUpdated] lViolationID=" + lViolationID);

            // Expiry is checked here as well, because stale entries stay in the list until the
            // next add.
            var bUpdated = ((DateTime.Now - this.LastUpdatedTimestamp).TotalSeconds <= SECONDS_TO_KEEP_LIST) && base.Contains(lViolationID);

            Logger.Trace("[ViolationRecentUpdatesList:IsRecentlyUpdated] bUpdated=" + bUpdated);

            return bUpdated;
        }
    }
}
