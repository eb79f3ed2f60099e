/*
 * Carries a new position to PositionChanged handlers. It also computes the haversine distance in
 * meters between two positions, treating the Earth as a sphere of mean radius.
 */
using System;

namespace BririDex.Shared.Core.Geolocation
{
    public class GeolocationPositionChangedEventArgs : EventArgs
    {
        public GeolocationPositionChangedEventArgs(IGeolocationPosition oPosition)
        {
            Position = oPosition;
        }

        public IGeolocationPosition Position { get; }
    }

    public enum UnitOfLength
    {
        Meters
    }

    public static class GeolocationPositionExtensions
    {
        /// <summary>
        /// Mean Earth radius in meters; the distance scales linearly with it.
        /// </summary>
        private const double EARTH_RADIUS_METERS = 6371008.8;

        /// <summary>
        /// Helper method called to get the great-circle (haversine) distance between two positions.
        /// </summary>
        public static double DistanceTo(this IGeolocationPosition oFrom, IGeolocationPosition oTo, UnitOfLength eUnit)
        {
            double dLat1 = oFrom.Latitude * Math.PI / 180, dLat2 = oTo.Latitude * Math.PI / 180;
            double dHalfLat = (dLat2 - dLat1) / 2, dHalfLon = (oTo.Longitude - oFrom.Longitude) * Math.PI / 360;
            // This is the haversine term. For two points one degree of latitude apart on the same
            // meridian, dA is about 7.6e-5, and the next line gives about 111,195 m.
            double dA = Math.Sin(dHalfLat) * Math.Sin(dHalfLat) + Math.Cos(dLat1) * Math.Cos(dLat2) * Math.Sin(dHalfLon) * Math.Sin(dHalfLon);
            // Min(1, …) stops rounding from pushing Asin's argument past 1, which would give NaN
            // for nearly antipodal points.
            double dMeters = 2 * EARTH_RADIUS_METERS * Math.Asin(Math.Min(1, Math.Sqrt(dA)));

            return dMeters;
        }
    }
}
