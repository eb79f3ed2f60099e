/*
 * Formats positions and dates as strings for the Ranger services. The invariant culture keeps
 * separators and digits independent of the device locale.
 */
using System;
using BririDex.Shared.Core.Geolocation;
using QuameFen.Shared.Core.Geolocation;

namespace QuameFen.Shared.Core.Extensions
{
    /// <summary>
    /// Conversions to the over-the-air (OTA) formats of the Ranger services.
    /// </summary>
    public static class OTAExtensions
    {
        public const string OTA_DATE_FORMAT = "yyyy-MM-ddTHH:mm:ss";

        public static string ToOTALatitude(this IGeolocationPosition oPosition)
        {
            // A null position passes null on to DegreesConverter instead of failing here.
            return DegreesConverter.ToOTALatitude(oPosition?.Latitude);
        }

        public static string ToOTALongitude(this IGeolocationPosition oPosition)
        {
            return DegreesConverter.ToOTALongitude(oPosition?.Longitude);
        }

        public static string ToOTADate(this DateTime dtValue)
        {
            return dtValue.ToString(OTA_DATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
        }

        public static string ToOTADateTimeWithTimeZone(this DateTime dtValue)
        {
            // "zzz" appends the UTC offset as signed hours and minutes, such as +02:00.
            return dtValue.ToString(OTA_DATE_FORMAT + "zzz", System.Globalization.CultureInfo.InvariantCulture);
        }

        public static DateTime? ToNullableLocalTime(this DateTime? dtValue)
        {
            // Null stays null, and a value that is already local is returned unchanged.
            return dtValue?.ToLocalTime();
        }
    }
}
