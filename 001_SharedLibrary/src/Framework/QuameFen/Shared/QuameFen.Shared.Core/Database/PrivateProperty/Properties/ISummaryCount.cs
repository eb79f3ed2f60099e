/*
 * Per company lot summary holding a waiting count, a violation count and a timestamp for those
 * counts.
 */
using System;

namespace QuameFen.Shared.Core.Database.PrivateProperty.Properties
{
    public interface ISummaryCount
    {
        long CompanyLotId { get; set; }
        long SummaryCountWaiting { get; set; }
        long SummaryCountViolation { get; set; }
        DateTime SummaryCountTimestamp { get; set; }
    }
}
