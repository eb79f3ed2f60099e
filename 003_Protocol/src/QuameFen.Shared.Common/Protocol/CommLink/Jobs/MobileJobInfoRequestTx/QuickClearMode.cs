/*
 * Quick clear modes coded A, B and H. Unknown has an empty code and value 0, so text that matches
 * nothing decodes to Unknown.
 */
using QuameFen.Shared.Common.Attributes;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    public enum QuickClearMode
    {
        [RangerEnumValue(Code = "")]
        Unknown,
        [RangerEnumValue(Code = "A")]
        Above,
        [RangerEnumValue(Code = "B")]
        Below,
        [RangerEnumValue(Code = "H")]
        Hidden
    }
}
