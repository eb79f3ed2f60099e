/*
 * A position snapshot with accuracy, altitude, heading, latitude, longitude, speed and timestamp,
 * and a manager that keeps the last position and raises PositionChanged. Listening is started with
 * or without a timeout in seconds, returns success as a bool, and is ended by StopListening.
 */
using System;

namespace BririDex.Shared.Core.Geolocation
{
    public interface IGeolocationPosition
    {
        double Accuracy { get; }
        double Altitude { get; }
        double AltitudeAccuracy { get; }
        double Heading { get; }
        double Latitude { get; }
        double Longitude { get; }
        double Speed { get; }
        DateTimeOffset Timestamp { get; }
    }

    public interface IGeolocationManager
    {
        IGeolocationPosition LastPosition { get; }

        event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged;

        bool StartListening();
        bool StartListening(int iTimeoutInSeconds);

        void StopListening();
    }
}
