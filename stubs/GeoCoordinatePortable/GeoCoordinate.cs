// Stand-in for the GeoCoordinatePortable library, written from this project's calls.
using System;

namespace GeoCoordinatePortable
{
    /// <summary>
    /// A latitude/longitude pair in degrees.
    /// </summary>
    public class GeoCoordinate
    {
        #region Fields and constructor

        /// <summary>
        /// With this mean earth radius, distances come out about 0.09% shorter than
        /// GeoCoordinatePortable's, which uses 6,376,500 m.
        /// </summary>
        private const double EarthRadiusMeters = 6371008.8;

        private readonly double _latitude;
        private readonly double _longitude;

        public GeoCoordinate(double latitude, double longitude)
        {
            if (double.IsNaN(latitude) || latitude < -90.0 || latitude > 90.0)
            {
                throw new ArgumentOutOfRangeException(nameof(latitude), "Latitude must be between -90 and 90 degrees.");
            }

            if (double.IsNaN(longitude) || longitude < -180.0 || longitude > 180.0)
            {
                throw new ArgumentOutOfRangeException(nameof(longitude), "Longitude must be between -180 and 180 degrees.");
            }

            _latitude = latitude;
            _longitude = longitude;
        }

        #endregion

        #region Distance

        /// <summary>
        /// Great-circle distance to another coordinate, in metres (haversine formula, mean earth radius).
        /// </summary>
        public double GetDistanceTo(GeoCoordinate other)
        {
            if (other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            double dLat1 = ToRadians(_latitude);
            double dLat2 = ToRadians(other._latitude);
            double dDeltaLat = ToRadians(other._latitude - _latitude);
            double dDeltaLon = ToRadians(other._longitude - _longitude);

            double dSinLat = Math.Sin(dDeltaLat / 2.0);
            double dSinLon = Math.Sin(dDeltaLon / 2.0);
            double dHav = dSinLat * dSinLat + Math.Cos(dLat1) * Math.Cos(dLat2) * dSinLon * dSinLon;

            return 2.0 * EarthRadiusMeters * Math.Asin(Math.Min(1.0, Math.Sqrt(dHav)));
        }

        private static double ToRadians(double degrees)
        {
            return degrees * Math.PI / 180.0;
        }

        #endregion
    }
}
