/*
 * Job status codes with fixed numbers, listed out of numeric order. Every member except UNKNOWN
 * lies between 1002 and 1040, and UNKNOWN is 0, the default for an unset value.
 */
namespace QuameFen.Shared.Common.Enums
{
    public enum JobStatusEnum
    {
        UNKNOWN = 0,

        ENROUTE = 1002,     // 1002

        ARRIVED = 1003,     // 1003

        ARRIVED_GPS_INNER = 1037,

        ARRIVED_GPS_OUTER = 1039,

        HOOKED = 1005,

        DROPPED = 1018,

        DROPPED_GPS_INNER = 1038,

        DROPPED_GPS_OUTER = 1040,

        PRICED = 1019,

        PRICING_RETURNED = 1035,

        QUICKCLEAR = 1006,

        CLEAR = 1007,

        ACCEPTED = 1008,

        REJECTED = 1009,

        CALLBACK = 1010,

        APPROVED = 1011,

        DENIED = 1012,

        REQUEST_MORE_TIME = 1020,

        CANCEL = 1013,

        ASSIGN_DRIVER = 1014,

        REASSIGN_DRIVER = 1017,

        ETA_EXPIRED = 1021,

        ACK_BY_DRIVER = 1034
    }
}
