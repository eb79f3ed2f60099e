using System;

namespace BririDex.Shared.Core.Geolocation.XamarinEssentials
{
    /// <summary>
    /// A position reported by the Xamarin.Essentials geolocation service, or one set by the code (e.g. a geofence centre).
    /// </summary>
    public class GeolocationPosition : IGeolocationPosition
    {
        public double Accuracy { get; set; }
        public double Altitude { get; set; }
        public double AltitudeAccuracy { get; set; }
        public double Heading { get; set; }
        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double Speed { get; set; }
        public DateTimeOffset Timestamp { get; set; }
    }
}
