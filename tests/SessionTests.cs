/*
 * Logs in with the default user through the app's models. It then compares what the server
 * recorded for the session with what the phone keeps: configuration values, the decrypted cloud
 * storage key, lots, properties and vehicle makes.
 */
extern alias RangerServerApp;

using System.Linq;
using System.Threading.Tasks;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.VehicleMakesModels;
using QuameFen.Shared.Core.Encryption;
using QuameFen.Shared.Core.Models.PrivateProperty.Properties;
using RangerServerApp::RangerServer;
using TinyIoC;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// What a login keeps on the phone, run through the app's models against the Ranger server stand-in (the login and logout screens are driven in DeviceTests).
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

        /// <summary>
        /// Reads a value from the configuration model in the shared container.
        /// </summary>
        private static Task<T> Config<T>(string sKey) => TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<T>(sKey);

        [Fact]
        public async Task UserLoginKeepsSessionCompanyLotsPropertiesAndMakesLocally()
        {
            long lSessionID = await TestApp.Login();

            // The server's record must show user "ranger", company 101 and an open session.
            Assert.Equal(("ranger", 101, true), (m_oStore.Sessions[lSessionID].Username, m_oStore.Sessions[lSessionID].CompanyID, m_oStore.Sessions[lSessionID].IsOpen));
            Assert.Equal(101, await Config<int>("CompanyID"));
            Assert.Equal("Acme Towing & Recovery", await Config<string>("CompanyName"));
            // The key is stored encrypted and has to be decrypted to compare it.
            Assert.Equal("acme-dropbox-token", new RangerEncryption().DecryptFromString(await Config<string>("CloudStorageKey")));
            // Sorted first, because the local order of lots is not being tested.
            Assert.Equal(new long[] { 3001, 3002, 3003 }, (await new PropertyModel().GetLots()).Select(o => o.CompanyLotID).OrderBy(o => o));
            Assert.Equal(new[] { "Oak Tower Apartments", "Riverside Plaza" }, (await new PropertyModel().GetProperties()).Select(o => o.Name));
            // The local makes must equal the seed's distinct makes in sorted order, so the query
            // has to return them sorted and without duplicates.
            Assert.Equal(m_oStore.Seed.MakesAndModels.Select(o => (string)o["Make"]).Distinct().OrderBy(o => o), (await new VehicleMakeModelDataModel().QueryMakes()).Select(o => o.Make));
        }
    }
}
