/*
 * Polls the device's position on a System.Threading.Timer. StartListening replaces any running
 * timer with one that fires at once and then every interval given to the constructor. Each tick
 * requests a best-accuracy fix with the chosen timeout. A fix that arrives is stored in
 * LastPosition and passed to PositionChanged; a null fix or an exception leaves LastPosition as it
 * was.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

using BririDex.Shared.Core.Diagnostics;

using Xamarin.Essentials;

namespace BririDex.Shared.Core.Geolocation.XamarinEssentials
{
    /// <summary>
    /// Reads the device's position from Xamarin.Essentials every interval while listening, keeps the last one and reports each reading.
    /// </summary>
    public class GeolocationManager : IGeolocationManager
    {
        protected const int DEFAULT_TIMEOUT_SECONDS = 30;

        protected TimeSpan m_oInterval;
        protected Timer m_oTimer;

        public GeolocationManager(TimeSpan oInterval)
        {
            Logger.Trace("[GeolocationManager:GeolocationManager] oInterval=" + oInterval);

            m_oInterval = oInterval;
        }

        public IGeolocationPosition LastPosition { get; protected set; }

        public event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged;

        public bool StartListening()
        {
            return StartListening(DEFAULT_TIMEOUT_SECONDS);
        }

        public bool StartListening(int iTimeoutInSeconds)
        {
            Logger.Trace("[GeolocationManager:StartListening] iTimeoutInSeconds=" + iTimeoutInSeconds);

            var oRequest = new GeolocationRequest(GeolocationAccuracy.Best, TimeSpan.FromSeconds(iTimeoutInSeconds));
            // Disposing the old timer first keeps at most one timer polling when StartListening is
            // called again.
            StopListening();
            // The callback runs on a thread-pool thread, so PositionChanged handlers are raised
            // off the UI thread.
            m_oTimer = new Timer(async (o) => await ReadPosition(oRequest), null, TimeSpan.Zero, m_oInterval);

            return true;
        }

        public void StopListening()
        {
            Logger.Trace("[GeolocationManager:StopListening]");

            m_oTimer?.Dispose();
            m_oTimer = null;
        }

        protected async Task ReadPosition(GeolocationRequest oRequest)
        {
            // Any exception from the request is logged and swallowed here, so the timer keeps
            // firing and later ticks still try again.
            try
            {
                Location oLocation = await Xamarin.Essentials.Geolocation.GetLocationAsync(oRequest);
                if (oLocation != null)
                {
                    // A missing accuracy becomes 0. Altitude, heading and speed are not copied, so
                    // they stay 0.
                    LastPosition = new GeolocationPosition
                    {
                        Latitude = oLocation.Latitude,
                        Longitude = oLocation.Longitude,
                        Accuracy = oLocation.Accuracy ?? 0,
                        Timestamp = oLocation.Timestamp,
                    };
                    Logger.Trace("[GeolocationManager:ReadPosition] Latitude=" + LastPosition.Latitude + " Longitude=" + LastPosition.Longitude);

                    PositionChanged?.Invoke(this, new GeolocationPositionChangedEventArgs(LastPosition));
                }
            }
            catch (Exception e)
            {
                Logger.Trace("[GeolocationManager:ReadPosition] EXCEPTION E=" + e);
            }
        }
    }
}
