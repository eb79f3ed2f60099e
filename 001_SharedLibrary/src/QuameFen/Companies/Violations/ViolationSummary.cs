/*
 * Per-item result of QueryViolationSummary, holding the item and its violation counts.
 */
using QuameFen.Shared.Core.Database.PrivateProperty.Common;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Violations
{
    public class ViolationSummary<T> where T : ICompanyLotID
    {
        public T Item { get; set; }

        public bool Assigned { get; set; }

        public int WaitingCount { get; set; }

        public int ViolationCount { get; set; }

        public int OpportunityCount { get; set; }

        public int TowNowCount { get; set; }

        /// <summary>
        /// Derived rather than stored: true whenever TowNowCount is at least one.
        /// </summary>
        public bool HasTowNow => (TowNowCount > 0);
    }
}
