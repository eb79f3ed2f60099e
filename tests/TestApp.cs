using System;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;
using BririDex.Shared.Core.Geolocation;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using BririDex.Shared.Core.Database;
using QuameFen.Shared.Core.Database;
using QuameFen.Ranger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Session.Credentials;
using TinyIoC;
using TinyMessenger;
using Xunit;

// The classes that run the app in this process share its statics (container, database, host) and stand in the "App" collection, one test at a time;
// the device tests run their own phones and servers beside it.
[assembly: CollectionBehavior(MaxParallelThreads = 2)]

namespace QuameFen.Tests
{
    /// <summary>
    /// Registers what the library resolves and the Android application would register: a database on a temp file, the messenger hub, the outbox and its senders.
    /// </summary>
    public static class TestApp
    {
        public static readonly DatabaseManager Database;

        /// <summary>
        /// Runs once per process; every test class shares these registrations.
        /// </summary>
        static TestApp()
        {
            // A new temp directory per process, so runs never share a database file.
            Database = new DatabaseManager(Path.Combine(Directory.CreateTempSubdirectory("ranger").FullName, "Ranger.db3"));
            TinyIoCContainer.Current.Register(Database);
            TinyIoCContainer.Current.Register<ITinyMessengerHub>(new TinyMessengerHub());
            TinyIoCContainer.Current.Register(new ConfigurationDataModel());
            // Position is already set here, because static field initializers run before the
            // static constructor's body.
            TinyIoCContainer.Current.Register<IGeolocationManager>(Position);
            TinyIoCContainer.Current.Register(new OutboxBackgroundModel());
            // The constructor registers the senders; the object itself is not kept.
            new Senders();
        }

        /// <summary>The app's own registration of the outbox's senders (RangerApplication.RegisterModels), without the rest of its start.</summary>
        private class Senders : RangerApplication
        {
            /// <summary>
            /// No Java handle is passed; only RegisterModels is wanted from the application.
            /// </summary>
            public Senders() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) => RegisterModels();
        }

        /// <summary>
        /// Empty on purpose: calling it triggers the static constructor.
        /// </summary>
        public static void Start() { }

        /// <summary>Logs in through SessionModel as the login screen does (the last session logged out locally first); returns the session id.</summary>
        public static async Task<long> Login(SessionCredentials oCredentials = null)
        {
            // Drops the previous test's session locally first, so the login starts clean.
            await new SessionModel().HostLogout();
            ExecuteResult oResult = await new SessionModel().ExecuteLoginAndConfiguration(oCredentials
                ?? new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.PrivateProperty });
            Assert.True(oResult.Success, oResult.ErrorMessage);
            return await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>("SessionID");
        }

        /// <summary>Hands a message to the outbox, which the login's message starts in the background: tries until the outbox takes it (at most 5 s).</summary>
        public static async Task<bool> Queued(Func<Task<bool>> fAdd)
        {
            // 50 tries with 100 ms between them, about 5 s.
            for (int i = 0; i < 50; i++, await Task.Delay(100))
                if (await fAdd())
                    return true;
            return false;
        }

        /// <summary>Waits until the condition holds (at most iSeconds).</summary>
        public static async Task WaitFor(Func<Task<bool>> fDone, int iSeconds = 20)
        {
            // With the default 20 s this polls up to 200 times. The last check is asserted, so a
            // timeout fails the test.
            for (int i = 0; i < iSeconds * 10 && !await fDone(); i++)
                await Task.Delay(100);
            Assert.True(await fDone());
        }

        /// <summary>
        /// The phone's position as the tests set it.
        /// </summary>
        public static readonly FixedGeolocation Position = new FixedGeolocation();

        public class FixedGeolocation : IGeolocationManager
        {
            public IGeolocationPosition LastPosition { get; set; } = new GeolocationPosition { Latitude = 40.7128, Longitude = -74.006, Timestamp = DateTimeOffset.Now };
            /// <summary>
            /// The position never changes, so handlers are neither stored nor raised.
            /// </summary>
            public event EventHandler<GeolocationPositionChangedEventArgs> PositionChanged { add { } remove { } }
            public bool StartListening() => true;
            public bool StartListening(int iTimeoutInSeconds) => true;
            public void StopListening() { }
        }
    }
}
