/*
 * Drives the app through DeviceRunner command lists against the shared server fixture, then checks
 * the screen output it prints, the device log in a temporary phone directory and the events the
 * server stored. Restart reuses one phone directory, so a second start can be compared with the
 * first. The other tests call the migrator, the phone, email and SMS managers and the QR scanner
 * directly, and check their results and the intents ActivityHost captured. Server state is read
 * only while holding a lock on the store.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Runtime;
using BririDex.Shared.Core.App.Migration;
using BririDex.Shared.Core.DeviceServices;
using BririDex.Shared.Core.Integration.Imaging;
using BririDex.Shared.Droid.DeviceServices;
using Newtonsoft.Json.Linq;
using TinyIoC;
using Xunit;
using ZXing.Mobile;

namespace QuameFen.Tests
{
    /// <summary>
    /// The app's alerts and events screens, About and Settings, the device services, the migrator and the QR scanner.
    /// </summary>
    [Collection("App")]
    public class AppServicesTests : IClassFixture<RangerServerFixture>
    {
        /// <summary>
        /// One fixture instance is shared by every test in the class; its Url is passed to each
        /// device run.
        /// </summary>
        private readonly RangerServerFixture m_oServer;

        public AppServicesTests(RangerServerFixture oServer)
        {
            m_oServer = oServer;
        }

        /// <summary>
        /// Running the commands against a given phone directory lets a test start the app twice on
        /// the same directory and compare the two starts.
        /// </summary>
        private string Restart(string sPhone, params string[] sCommands) => DeviceRunner.Restart(m_oServer.Url, sPhone, sCommands);

        [Fact]
        public void AppAlertsAndAppEventsOpenFromMainAndAnEventIsSentToTheServer()
        {
            // The asserts expect item 3 of the main list to open the alerts screen and item 4 to
            // open the events screen; the commands run in the order given.
            string sOutput = DeviceRunner.Run(m_oServer.Url, DeviceRunner.UserLogin[0], DeviceRunner.UserLogin[1], DeviceRunner.UserLogin[2],
                "item ranger_main_fragment_list 3", "menu ranger_menu_item_refresh", "back", "item ranger_main_fragment_list 4", "item appevents_list_fragment_list 0", "dialog ok");

            Assert.Contains("(RangerAppAlertsActivity)", sOutput);
            Assert.Contains("appalerts_list_fragment_list ListView", sOutput);
            Assert.Contains("(RangerAppEventsActivity)", sOutput);
            Assert.Contains("Login (or Resume) | Opened SessionID=", sOutput);
            JObject oEvent;
            // Assert.Single fails unless exactly one event reached the server, and returns that
            // event.
            lock (m_oServer.Store) oEvent = Assert.Single(m_oServer.Store.Events);
            // The dialog must carry the summary the server stored, so the text shown and the
            // upload agree.
            Assert.Contains("[dialog] Upload Successful: Event Log entry:\n" + (string)oEvent["EventLog"]["Summary"], DeviceRunner.Last(sOutput));
        }

        [Fact]
        public void AboutThenSettingsAndTheSettingIsKeptAfterRestart()
        {
            // A fresh directory keeps settings from other tests out; both starts below share it.
            string sPhone = Directory.CreateTempSubdirectory("phone").FullName;

            string sFirst = Restart(sPhone, "menu menu_item_about", "dialog ok", "menu menu_item_settings", "select pref_misc_notification_level High");
            string sSecond = Restart(sPhone, "menu menu_item_settings");

            Assert.Contains("[dialog] About Ranger: Ranger version 4.0", sFirst);
            // Before High is selected, the first settings screen shows Normal.
            Assert.Contains("pref_misc_notification_level Spinner = Normal", sFirst);
            // Only the later part of the second start's output is searched, where High must still
            // be shown after the restart.
            Assert.Contains("(BasePreferenceActivity) ===\n  pref_misc_notification_level Spinner = High", DeviceRunner.Last(sSecond));
        }

        [Fact]
        public void VersionIsRecordedAtTheFirstStartAndTheSecondStartIsNoCleanInstall()
        {
            string sPhone = Directory.CreateTempSubdirectory("phone").FullName;
            // The migrator's log lines are read from this file after each start.
            string sLog = Path.Combine(sPhone, "device.log");

            Restart(sPhone);
            string sFirstLog = File.ReadAllText(sLog);
            Restart(sPhone);
            string sSecondLog = File.ReadAllText(sLog);

            // With no recorded version, the first start counts as a clean install.
            Assert.Contains("[BaseMigrator:UpdateApplication] Clean install. No Upgrade Necessary.", sFirstLog);
            Assert.Contains("[BaseMigrator:UpdateApplication] bCleanInstall=False", sSecondLog);
            Assert.Contains("[BaseMigrator:UpdateApplication] sDataVersion=4.0", sSecondLog);
            Assert.Contains("Version Unchanged", sSecondLog);
        }

        /// <summary>A migrator with a migration for 3.0, 3.2 and 4.0 that records the ones performed.</summary>
        private class ThreeMigrations : BaseMigrator
        {
            /// <summary>
            /// Versions are added in the order their migration delegates run.
            /// </summary>
            public readonly List<string> Performed = new List<string>();

            public ThreeMigrations()
            {
                // Each foreach iteration has its own sVersion, so each delegate records its own
                // version.
                foreach (string sVersion in new[] { "3.0", "3.2", "4.0" })
                    AppVersions.Add(new MigrationVersion(sVersion, () => { Performed.Add(sVersion); return true; }));
            }

            public List<string> From(string sDataVersion)
            {
                Assert.True(Migrate(sDataVersion));
                return Performed;
            }
        }

        [Fact]
        public void MigrationStartsAfterTheReleasesTheDataHasPassed()
        {
            // Data at 3.1 has already passed 3.0, so only 3.2 and 4.0 run.
            Assert.Equal(new[] { "3.2", "4.0" }, new ThreeMigrations().From("3.1"));           // a release without a migration of its own
            // Data at 2.9 predates every release listed, so all three run in order.
            Assert.Equal(new[] { "3.0", "3.2", "4.0" }, new ThreeMigrations().From("2.9"));
        }

        [Fact]
        public void PhoneEmailAndSmsManagersStartTheirIntents()
        {
            // The Android services as BaseApplication.RegisterDeviceServices registers them, in a running application (they start intents from Application.Context)
            TinyIoCContainer.Current.Register<IPlatformPhone, AndroidPhone>();
            TinyIoCContainer.Current.Register<IPlatformEmail, AndroidEmail>();
            TinyIoCContainer.Current.Register<IPlatformSMS, AndroidSMS>();
            // The application is built with a zero handle; starting the host gives the managers a
            // context for their intents.
            ActivityHost.Start(new Application(IntPtr.Zero, JniHandleOwnership.DoNotTransfer), typeof(Android.App.Activity));
            // Intents from earlier tests may already be recorded, so only the ones added after
            // this count are compared.
            int iBefore = ActivityHost.Intents.Count;

            Assert.True(new PhoneManager().Dial("5551234"));
            Assert.True(new EmailManager().SendEmail(new List<string> { "lots@example.com" }, "Lot 101", "Gate open"));
            Assert.True(new SMSManager().SendSMS(new List<string> { "5551234" }, "On my way"));

            // One intent per call, in call order: dial, then email, then SMS.
            Assert.Equal(new[]
            {
                "android.intent.action.DIAL tel:5551234",
                "android.intent.action.SEND  type=message/rfc822 android.intent.extra.EMAIL=lots@example.com android.intent.extra.SUBJECT=Lot 101 android.intent.extra.TEXT=Gate open",
                "android.intent.action.SENDTO smsto:5551234 sms_body=On my way",
            }, ActivityHost.Intents.Skip(iBefore).Select(o => o.ToString()));
        }

        [Fact]
        public async Task ZXingManagerReturnsTheScannedQRCode()
        {
            ZXingManager oManager = new ZXingManager() { AndroidApplication = new Application(IntPtr.Zero, JniHandleOwnership.DoNotTransfer) };

            // The second scan returns null, so the asserts expect NextText to be used up by the
            // first scan.
            MobileBarcodeScanner.NextText = "QFR-LOT-101";
            Assert.Equal("QFR-LOT-101", await oManager.ScanQRCode());
            Assert.Null(await oManager.ScanQRCode());
        }
    }
}
