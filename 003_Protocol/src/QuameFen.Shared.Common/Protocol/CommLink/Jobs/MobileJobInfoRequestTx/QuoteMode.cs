/*
 * Quote modes; Simple, code S, is the one besides the empty-coded Unknown.
 */
using QuameFen.Shared.Common.Attributes;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    public enum QuoteMode
    {
        [RangerEnumValue(Code = "")]
        Unknown,
        [RangerEnumValue(Code = "S")]
        Simple
    }
}
