/*
 * GEO maps to Geocode and ODO to Odometer; Unknown has an empty code.
 */
using QuameFen.Shared.Common.Attributes;

namespace QuameFen.Shared.Common.Protocol.CommLink.Jobs.MobileJobInfoResponseTx
{
    public enum MileageCalculation
    {
        [RangerEnumValue(Code = "")]
        Unknown,
        [RangerEnumValue(Code = "GEO")]
        Geocode,
        [RangerEnumValue(Code = "ODO")]
        Odometer
    }
}
