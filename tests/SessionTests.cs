extern alias RangerServerApp;

using System;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Geolocation.XamarinEssentials;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.PrivateProperty.Properties;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.Encryption;
using QuameFen.Shared.Core.Models.AppEvents;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Geolocation;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Session.Credentials;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Login;
using QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.Save;
using RangerServerApp::RangerServer;
using TinyIoC;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// The session jobs run through the app's models against the Ranger server stand-in.
    /// </summary>
    [Collection("App")]
    public class SessionTests : IClassFixture<RangerServerFixture>
    {
        private readonly RangerStore m_oStore;

        public SessionTests(RangerServerFixture oServer)
        {
            TestApp.Start();
            oServer.Use();
            m_oStore = oServer.Store;
        }

        #region Helpers

        private static UserSessionCredentials User(string sPassword = "ranger123") =>
            new UserSessionCredentials { Username = "ranger", Password = sPassword, SessionClientType = SessionClientType.PrivateProperty };

        private static Task<T> Config<T>(string sKey) => TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<T>(sKey);

        /// <summary>Logs in from a logged-out app, as the login screen does, and returns the session kept locally.</summary>
        /// <summary>Pokes until the server holds what is expected (read under the store's lock).</summary>
        private async Task WaitFor(Func<bool> fDone, Action fPoke)
        {
            bool Done() { lock (m_oStore) return fDone(); }
            for (int i = 0; i < 100 && !Done(); i++)
            {
                fPoke();
                await Task.Delay(100);
            }
            Assert.True(Done());
        }
        #endregion

        [Fact]
        public async Task UserLoginKeepsSessionCompanyLotsPropertiesAndMakesLocally()
        {
            long lSessionID = await TestApp.Login(User());

            Assert.Equal(("ranger", 101, true), (m_oStore.Sessions[lSessionID].Username, m_oStore.Sessions[lSessionID].CompanyID, m_oStore.Sessions[lSessionID].IsOpen));
            Assert.Equal(101, await Config<int>("CompanyID"));
            Assert.Equal("Acme Towing & Recovery", await Config<string>("CompanyName"));
            Assert.Equal("acme-dropbox-token", new RangerEncryption().DecryptFromString(await Config<string>("CloudStorageKey")));
            Assert.Equal(new long[] { 3001, 3002, 3003 }, (await new PropertyModel().GetLots()).Select(o => o.CompanyLotID).OrderBy(o => o));
            Assert.Equal(new[] { "Oak Tower Apartments", "Riverside Plaza" }, (await new PropertyModel().GetProperties()).Select(o => o.Name));
            Assert.Equal(m_oStore.Seed.MakesAndModels.Select(o => (string)o["Make"]).Distinct().OrderBy(o => o), (await new VehicleMakeModelDataModel().QueryMakes()).Select(o => o.Make));
        }

        [Fact]
        public async Task DriverLoginKeepsTruckAndDriverLocallyAndOnTheServer()
        {
            long lSessionID = await TestApp.Login(new DriverSessionCredentials { Company = "102", Truck = "3", Driver = "21", PIN = "2121", SessionClientType = SessionClientType.PrivateProperty });

            Session oSession = m_oStore.Sessions[lSessionID];
            Assert.Equal(("driver21", "3", "21", 102), (oSession.Username, oSession.TruckNo, oSession.DriverNo, oSession.CompanyID));
            Assert.Equal(("3", "21", (int)SessionCredentialsType.Driver), (await Config<string>("TruckNumber"), await Config<string>("DriverNumber"), await Config<int>("SessionCredentialsType")));
            Assert.Equal(new long[] { 4001 }, (await new PropertyModel().GetLots()).Select(o => o.CompanyLotID));
        }

        [Fact]
        public async Task WrongPasswordIsRefusedWithTheServersMessage()
        {
            await new SessionModel().HostLogout();
            int iSessions = m_oStore.Sessions.Count;

            ExecuteResult oResult = await new SessionModel().ExecuteLoginAndConfiguration(User("wrong"));

            Assert.Equal((false, 2, "Invalid username or password."), (oResult.Success, oResult.ErrorCode, oResult.ErrorMessage));
            Assert.Equal(0, await Config<long>("SessionID"));
            Assert.Equal(iSessions, m_oStore.Sessions.Count);
        }

        [Fact]
        public void EmptyFieldIsRefusedBeforeAnyCall()
        {
            int iSessions = m_oStore.Sessions.Count;

            Assert.Equal("Invalid password.  Please try again.", Assert.Throws<ArgumentException>(() => new UserSessionCredentials { Username = "ranger", Password = "" }.Validate()).Message);
            Assert.Equal("Invalid PIN.  Please try again.", Assert.Throws<ArgumentException>(() => new DriverSessionCredentials { Company = "101", Truck = "12", Driver = "7", PIN = "" }.Validate()).Message);
            Assert.Equal(iSessions, m_oStore.Sessions.Count);
        }

        [Fact]
        public async Task LogoutClosesTheServerSessionAndClearsTheLocalOne()
        {
            long lSessionID = await TestApp.Login(User());

            ExecuteResult oResult = await new SessionModel().ExecuteLogout();

            Assert.True(oResult.Success, oResult.ErrorMessage);
            Assert.Equal((false, "Logged out"), (m_oStore.Sessions[lSessionID].IsOpen, m_oStore.Sessions[lSessionID].ClosedReason));
            Assert.Equal(0, await Config<long>("SessionID"));
            Assert.Empty(await new PropertyModel().GetLots());
        }

        [Fact]
        public async Task LoginOnAnotherDeviceClosesTheSessionAndHostLogoutClearsIt()
        {
            long lSessionID = await TestApp.Login(User());
            LoginRequestPayload oOtherDevice = new LoginRequestPayload { Username = "ranger", Password = new RangerEncryption().EncryptToString("ranger123"), UUID = "other-device" };
            Assert.Equal(0, (await new LoginService { Request = new LoginRequest { Payload = oOtherDevice } }.ExecuteAsync<LoginResponse>()).Payload.ErrorInfo.Number);

            var oCounts = await new PropertyModel().ListLotCountsBySession();
            Assert.Equal((false, RangerStore.ERROR_SESSION_CLOSED), (oCounts.Success, oCounts.ErrorCode));
            Assert.Equal("Logged in on another device", m_oStore.Sessions[lSessionID].ClosedReason);

            Assert.True(await new SessionModel().HostLogout());
            Assert.Equal(0, await Config<long>("SessionID"));
            Assert.Empty(await new PropertyModel().GetLots());
        }

        [Fact]
        public async Task UnknownSessionIsRefused()
        {
            await new ConfigurationDataModel().Set<long>("SessionID", 424242L);

            var oResult = await new PropertyModel().ListLotsAndPropertiesBySession();

            Assert.Equal((false, RangerStore.ERROR_SESSION_CLOSED), (oResult.Success, oResult.ErrorCode));
        }

        [Fact]
        public async Task GeolocationModelReportsPositionsToTheSession()
        {
            GeolocationBackgroundModel oGeolocation = new GeolocationBackgroundModel();   // starts on the login message
            long lSessionID = await TestApp.Login(User());
            bool bFar = false;

            // Moves of about 10 km, more than the model's distance threshold, until a report arrives
            await WaitFor(() => m_oStore.Sessions[lSessionID].GpsLog.Any(o => (string)o["Latitude"] == "N 40.8"),
                () => TestApp.Position.MoveTo(new GeolocationPosition { Latitude = (bFar = !bFar) ? 40.8 : 40.7128, Longitude = -74.006, Timestamp = DateTimeOffset.Now }));

            Assert.Equal("W 74.006", (string)m_oStore.Sessions[lSessionID].GpsLog.Last(o => (string)o["Latitude"] == "N 40.8")["Longitude"]);
            Assert.Contains((await new AppEventModel().GetAppEvents()), o => o.Subject == "Location Update" && o.Description.StartsWith("Success=True, Pos=40.8,"));
            Assert.True((await new SessionModel().ExecuteLogout()).Success);
        }

        [Fact]
        public async Task RemoteLogReachesTheEventService()
        {
            await TestApp.Login(User());

            ExecuteResult oResult = await new AppEventModel().RemoteLog("Printer jammed", "Paper out on the ticket printer");

            Assert.True(oResult.Success, oResult.ErrorMessage);
            JObject oEvent = m_oStore.Events.Last();
            Assert.Equal(("PH-BL-05000", "Printer jammed", "Paper out on the ticket printer", 101L),
                ((string)oEvent["EventLog"]["Code"], (string)oEvent["EventLog"]["Summary"], (string)oEvent["EventLog"]["Detail"], (long)oEvent["SystemInfo"]["CompanyID"]));
        }

        [Fact]
        public async Task LotCountsAreComputedFromStoredViolations()
        {
            long lSessionID = await TestApp.Login(User());
            string sToken = Guid.NewGuid().ToString();
            async Task<int> Save(string sClientToken, bool bTowNow) =>
                (await new SaveService { Request = new SaveRequest { Payload = new SaveRequestPayload { sessionID = lSessionID, companyLotID = 3002, violationTypeID = 11, clientToken = sClientToken, isTowNow = bTowNow } } }
                    .ExecuteAsync<SaveResponse>()).Payload.ErrorInfo.Number;

            Assert.Equal(new[] { 0, 0, 0, RangerStore.ERROR_DUPLICATE_TOKEN }, new[] { await Save(sToken, false), await Save(sToken + "-2", false), await Save(sToken + "-3", true), await Save(sToken, true) });
            Assert.True((await new PropertyModel().ListLotCountsBySession()).Success);

            Lot oLot = await new PropertyModel().GetLot(3002);
            Assert.Equal((2L, 1L), (oLot.SummaryCountViolation, oLot.SummaryCountWaiting));
            Assert.Equal(0, (await new PropertyModel().GetLot(3001)).SummaryCountViolation);
        }
    }
}
