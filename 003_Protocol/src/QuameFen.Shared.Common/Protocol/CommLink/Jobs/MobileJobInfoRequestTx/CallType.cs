/*
 * Call kinds with short codes, read by GetCode and GetRangerEnumValueFromCode. Unknown has an
 * empty code, so GetCode gives back "Unknown", its name.
 */
using QuameFen.Shared.Common.Attributes;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    public enum CallType
    {
        [RangerEnumValue(Code = "")]
        Unknown,
        [RangerEnumValue(Code = "C")]
        Normal,
        [RangerEnumValue(Code = "S")]
        Service,
        [RangerEnumValue(Code = "M")]
        MultiTask,
        [RangerEnumValue(Code = "T")]
        Transport,
        [RangerEnumValue(Code = "TL")]
        TransportLite,
        [RangerEnumValue(Code = "WL")]
        WreckerLite
    }
}
