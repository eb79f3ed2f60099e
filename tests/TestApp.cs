using System;
using System.IO;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using BririDex.Shared.Core.Database;
using QuameFen.Shared.Core.Database;
using TinyIoC;
using TinyMessenger;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace QuameFen.Tests
{
    /// <summary>
    /// Registers what the library resolves and the Android application would register: a database on a temp file and the messenger hub.
    /// </summary>
    public static class TestApp
    {
        public static readonly DatabaseManager Database;

        static TestApp()
        {
            Database = new DatabaseManager(Path.Combine(Directory.CreateTempSubdirectory("ranger").FullName, "Ranger.db3"));
            TinyIoCContainer.Current.Register(Database);
            TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());
            TinyIoCContainer.Current.Register(new ConfigurationDataModel());
            TinyIoCContainer.Current.Register<IGeolocationManager>(Position);
        }

        public static void Start() { }

        /// <summary>
        /// The phone's position as the tests set it.
        /// </summary>
        public static readonly FixedGeolocation Position = new FixedGeolocation();

        public class FixedGeolocation : IGeolocationManager
        {
            public IGeolocationPosition LastPosition { get; set; } = new GeolocationPosition { Latitude = 40.7128, Longitude = -74.006, Timestamp = DateTimeOffset.Now };
            public event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged;
            public bool StartListening() => true;
            public bool StartListening(int iTimeoutInSeconds) => true;
            public void StopListening() { }
            public void MoveTo(IGeolocationPosition oPosition) => PositionChanged?.Invoke(this, new GeolocationPositionChangedEventArgs(LastPosition = oPosition));
        }
    }
}
