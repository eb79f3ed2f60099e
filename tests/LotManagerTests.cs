/*
 * Runs the Lot Manager job models in process against the Ranger server fixture. A vehicle is
 * followed from pending through admission, relocation, notes, condition, discharge and history,
 * and holds, cloud documents and inventory checks are also covered. Before each test the
 * constructor starts TestApp and points it at this fixture's server. Every test except the last
 * logs in as a LotManager client; the last plants an unknown session ID instead. Models that take
 * no job ID work on the job chosen through Select, so tests select first. Tag gives each test its
 * own barcode, VIN and plate, so searches in the shared store find only that test's vehicle.
 */
extern alias RangerServerApp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Messenger;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.CloudStorage.Common.FileSystem;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Extensions;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Dropbox;
using QuameFen.Shared.Core.Models.LotManager;
using QuameFen.Shared.Core.Models.LotManager.Discharge;
using QuameFen.Shared.Core.Models.LotManager.InventoryCheck;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.AddNote;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Condition;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Description;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.History;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Hold;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Location;
using QuameFen.Shared.Core.Models.LotManager.Vehicle.Note;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Session.Credentials;
using QuameFen.Shared.Core.Models.Types;
using QuameFen.Shared.Core.WebServices.LotManager.ListInventoryCheckVehicles;
using RangerServerApp::RangerServer;
using TinyIoC;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// The Lot Manager jobs run through the library's models against the Ranger server stand-in (storage job 20001, towed in and on a police hold, is seeded).
    /// </summary>
    [Collection("App")]
    public class LotManagerTests : IClassFixture<RangerServerFixture>
    {
        /// <summary>
        /// The fixture's store, read directly once model calls return to see what the server saved.
        /// </summary>
        private readonly RangerStore m_oStore;

        public LotManagerTests(RangerServerFixture oServer)
        {
            // xUnit builds a new instance for every test, so Start and Use run before each one.
            TestApp.Start();
            oServer.Use();
            m_oStore = oServer.Store;
        }

        #region Helpers

        /// <summary>A tag that keeps each test's vehicles apart: barcode B+tag, VIN 1FADP3F2X+tag, plate P+tag.</summary>
        private static string Tag() => Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

        private static async Task<List<StorageJobSummary>> Search(SearchQuery oQuery)
        {
            // A failed search fails the test and shows the server's error message.
            ExecuteResult<List<StorageJobSummary>> oResult = await new SearchModel().ExecuteSearch(oQuery);
            Assert.True(oResult.Success, oResult.ErrorMessage);
            return oResult.Result;
        }

        /// <summary>Adds a pending vehicle to the Main Yard as the pending screen does and finds it by its barcode.</summary>
        private static async Task<StorageJobSummary> AddPending(string sTag)
        {
            // Lot 1 shows as Main Yard in the results. Validate must pass before the add is sent.
            PendingVehicle oVehicle = new PendingVehicle { LotID = "1", Barcode = "B" + sTag, Year = "2015", Color = "Red", Make = "Ford", Model = "Focus", VIN = "1FADP3F2X" + sTag, LicensePlate = "P" + sTag, LicensePlateState = "IL" };
            Assert.True(oVehicle.Validate());
            Assert.True((await new PendingModel().ExecuteAdd(oVehicle)).Success);
            // Assert.Single checks that exactly one job, pending ones included, has this test's
            // barcode.
            return Assert.Single(await Search(new SearchQuery { ShowPending = true, VehicleBarcode = "B" + sTag }));
        }

        /// <summary>Selects the job as the search screen does; the vehicle screens work on the selected job.</summary>
        private static Task Select(StorageJobSummary oJob) => new SearchModel().UISearchResultSelectedHandler(oJob);

        /// <summary>The Dropbox model without its messenger subscriptions (Dropbox login, uploader and thumbnails on later logins and selections).</summary>
        private class DropboxModel : DropboxBackgroundModel
        {
            public DropboxModel() : base("") { }
            protected override bool SubscribeToMessengerEvents() => false;
        }
        #endregion

        [Fact]
        public async Task PendingVehicleIsAdmittedMovedNotedConditionedAndDischargedAndItsHistoryListsEachStep()
        {
            // The returned session ID is checked later against every history entry.
            long lSessionID = await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            string sTag = Tag();
            StorageJobSummary oJob = await AddPending(sTag);
            // The description is built from year, colour, make and model; a pending job has the
            // flag Y.
            Assert.Equal(("PENDING", "Main Yard", "2015 Red Ford Focus", "Y"), (oJob.Status, oJob.LotName, oJob.VehicleDescription, oJob.StoragePendingFlag));
            // Later vehicle models act on this selected job.
            await Select(oJob);

            Assert.True((await new PendingModel().ExecuteAdmit(new PendingVehicle { JobID = oJob.JobID.ToString(), LotID = "1" })).Success);
            // Moves the job to lot 2, row C, slot 12.
            Assert.True((await new LocationModel().ExecuteSave(new UpdateLocationRequest { JobID = oJob.JobID, LotID = 2, Row = "C", Slot = "12" })).Success);
            StorageJobSummary oActive = Assert.Single(await Search(new SearchQuery { ShowActive = true, VehicleBarcode = "B" + sTag }));
            // After admission the job is ACTIVE with the flag N, and the move puts it in North
            // Yard.
            Assert.Equal(("ACTIVE", "North Yard", "C", "12", "N"), (oActive.Status, oActive.LotName, oActive.LotRow, oActive.LotSlot, oActive.StoragePendingFlag));

            Assert.True((await new AddNoteModel().Execute("Keys left in the office")).Success);
            NoteResult oNote = Assert.Single((await new NoteModel().Execute()).Result);
            Assert.Equal(("Keys left in the office", "DMJI", "ranger"), (oNote.Text, oNote.Type, oNote.Username));
            // An empty ID creates a new condition item; the condition test below shows that an
            // existing ID edits one instead.
            Assert.True((await new ConditionModel().ExecuteEdit("", "Front bumper", "MINOR", "Scratched")).Success);
            Assert.True((await new DischargeModel().ExecuteDischarge(oJob.JobID, "Released to owner")).Success);
            // Discharge removes the job from both the pending and the active search.
            Assert.Empty(await Search(new SearchQuery { ShowPending = true, ShowActive = true, VehicleBarcode = "B" + sTag }));

            ExecuteResult<List<HistoryResult>> oHistory = await new HistoryModel().Execute();
            // One history entry per step above, in the order they were made.
            Assert.Equal(new[] { "PENDING", "ACTIVE", "LOCATION", "NOTE", "CONDITION", "DISCHARGED" }, oHistory.Result.Select(o => o.Status));
            Assert.All(oHistory.Result, o => Assert.Equal(("ranger", lSessionID, "1FADP3F2X" + sTag), (o.Username, o.TransactionSessionID, o.VIN)));
            // The discharge text names the lot the vehicle left, North Yard after the move,
            // followed by the reason given.
            Assert.Equal("Discharged from North Yard. Released to owner", oHistory.Result.Last().TransactionDescription);
        }

        [Fact]
        public async Task SearchResultSelectedPublishesTheJobEventAndKeepsTheSelectedVehicle()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            string sTag = Tag();
            StorageJobSummary oJob = await AddPending(sTag);

            TaskCompletionSource<JobEventMessage> oEvent = new TaskCompletionSource<JobEventMessage>();
            // Subscribing before the handler runs keeps the event from being missed. The filter
            // ignores events about other jobs.
            var oToken = BaseMessage.Subscribe<JobEventMessage>(o => oEvent.TrySetResult(o), o => o.StorageJobID == oJob.JobID);
            await new SearchModel().UISearchResultSelectedHandler(oJob);
            // Fails with a timeout if no event arrives within 10 seconds.
            JobEventMessage oMessage = await oEvent.Task.WaitAsync(TimeSpan.FromSeconds(10));
            BaseMessage.Unsubscribe(oToken);

            Assert.Equal((JobEvent.Selected, oJob.MasterJobID), (oMessage.JobEvent, oMessage.MasterJobID));
            // Selecting also stores the job's ID in the configuration under StorageJobID.
            Assert.Equal(oJob.JobID, await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>("StorageJobID"));
            Assert.Equal("B" + sTag, (await new SearchModel().GetSelectedVehicle()).Barcode);
        }

        [Fact]
        public async Task DescriptionModelSavesTheVehicleOnTheJob()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            string sTag = Tag();
            StorageJobSummary oJob = await AddPending(sTag);

            // The request has no VIN or lot, and the check below shows the job keeps both.
            Assert.True((await new DescriptionModel().ExecuteSave(new UpdateDescriptionRequest { JobID = oJob.JobID, Year = "2018", Color = "Black", Make = "Toyota", Model = "Camry", LicensePlate = "Q" + sTag, LicensePlateState = "WI" })).Success);

            StorageJobSummary oSaved = Assert.Single(await Search(new SearchQuery { ShowPending = true, VehicleBarcode = "B" + sTag }));
            Assert.Equal(("2018 Black Toyota Camry", "Q" + sTag, "WI", "1FADP3F2X" + sTag, "Main Yard"), (oSaved.VehicleDescription, oSaved.VehicleLicense, oSaved.VehicleLicenseState, oSaved.VehicleVIN, oSaved.LotName));
        }

        [Fact]
        public async Task TowStatusGivesTheTimesOfTheTowThatBroughtTheVehicleIn()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });

            // Job 20001 is seeded as towed in. Converting to UTC makes the comparison hold in any
            // local time zone.
            TowStatus oTowed = (await new PendingModel().ExecuteTowStatus(20001)).Result;
            Assert.Equal((20001L, new DateTime(2024, 3, 2, 7, 40, 0), new DateTime(2024, 3, 2, 8, 55, 0)), (oTowed.JobID, oTowed.AssignedTime.ToUniversalTime(), oTowed.DroppedTime.ToUniversalTime()));

            StorageJobSummary oJob = await AddPending(Tag());
            TowStatus oNotTowed = (await new PendingModel().ExecuteTowStatus(oJob.JobID)).Result;
            // A vehicle added as pending has no tow, so its drop time is DateTime.MinValue.
            Assert.Equal((oJob.JobID, DateTime.MinValue), (oNotTowed.JobID, oNotTowed.DroppedTime));
        }

        [Fact]
        public async Task ConditionItemsAreListedAndEditedAndTheSummaryIsKeptOnTheJob()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            string sTag = Tag();
            StorageJobSummary oJob = await AddPending(sTag);
            await Select(oJob);
            ConditionModel oModel = new ConditionModel();
            // A new job starts with no condition items.
            Assert.Empty((await oModel.ExecuteList()).Result);

            Assert.True((await oModel.ExecuteEdit("", "Hood", "MINOR", "Dent")).Success);
            ConditionResult oItem = Assert.Single((await oModel.ExecuteList()).Result);
            // Passing the item's ID edits it, so Hood changes from MINOR to MAJOR and the list
            // still has one Hood row.
            Assert.True((await oModel.ExecuteEdit(oItem.ID.ToString(), "Hood", "MAJOR", "Crushed")).Success);
            Assert.True((await oModel.ExecuteEdit("", "Windshield", "MINOR", "Chipped")).Success);

            Assert.Equal(new[] { ("Hood", "MAJOR", "Crushed"), ("Windshield", "MINOR", "Chipped") }, (await oModel.ExecuteList()).Result.Select(o => (o.Section, o.DamageLevel, o.Notes)));
            // oItem was read before the edit; its job and last editor are checked.
            Assert.Equal((oJob.JobID, "ranger"), (oItem.JobID, oItem.LastModifiedBy));

            // The summary is saved on the job itself and is read back through search.
            Assert.True((await new ConditionSummaryModel().ExecuteSave(new SaveConditionSummaryRequest { JobID = oJob.JobID, DetailedAssessmentComplete = true, DrivableType = "TOWABLE", OverallDamageLevel = 40 })).Success);
            StorageJobSummary oSaved = Assert.Single(await Search(new SearchQuery { ShowPending = true, VehicleBarcode = "B" + sTag }));
            Assert.Equal((true, "TOWABLE", 40L), (oSaved.DetailedAssessmentCompleteFlag, oSaved.DrivableType, oSaved.OverallDamageLevel));
        }

        [Fact]
        public async Task HoldsOfTheSelectedJobAreListed()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            // Selects seeded job 20001 so that HoldModel lists its holds.
            await Select(Assert.Single(await Search(new SearchQuery { ShowActive = true, JobID = "20001" })));

            HoldResult oHold = Assert.Single((await new HoldModel().Execute()).Result);
            Assert.Equal((20001L, "POLICE", "ACTIVE", "Officer R. Diaz"), (oHold.JobID, oHold.Type, oHold.Status, oHold.CreateName));
        }

        [Fact]
        public async Task CloudSaveOfAJobPhotoStoresTheDocumentReference()
        {
            long lSessionID = await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            string sTag = Tag();
            StorageJobSummary oJob = await AddPending(sTag);
            await Select(oJob);
            // Builds the photo's file name from the session ID, the job ID and the current time.
            string sFileName = new CloudFileName(CloudFileName.CloudFileNameTypeEnum.Photo, "101", lSessionID.ToString(), "", oJob.JobID.ToString(), DateTime.Now, "1", "", "", "").getFilename();

            // The subclass lets Execute run without the base model's messenger subscriptions.
            Assert.True(await new DropboxModel().Execute("1", sFileName, "File Upload", "File Upload"));

            // The newest cloud document in the store is this upload.
            JObject oDocument = m_oStore.CloudDocuments.Last();
            Assert.Equal((oJob.JobID, "1", sFileName, "File Upload"), ((long)oDocument["jobID"], (string)oDocument["source"], (string)oDocument["path"], (string)oDocument["label"]));
            // Once a document is stored, the job shows that documents are available.
            Assert.True(Assert.Single(await Search(new SearchQuery { ShowPending = true, VehicleBarcode = "B" + sTag })).DocumentsAvailableFlag);
        }

        [Fact]
        public async Task InventoryChecksAreCreatedAndClosedAndTheirScannedVehiclesListed()
        {
            await TestApp.Login(new UserSessionCredentials { Username = "ranger", Password = "ranger123", SessionClientType = SessionClientType.LotManager });
            InventoryCheckModel oModel = new InventoryCheckModel();
            Assert.True((await oModel.ExecuteCreateInventoryCheck(new CreateCheckRequest { Description = "Spring count", Lots = new List<long> { 1, 2 } })).Success);
            Assert.True((await oModel.ExecuteCreateInventoryCheck(new CreateCheckRequest { Description = "Main Yard recount", Lots = new List<long> { 1 } })).Success);

            SearchResult oCheck = Assert.Single((await oModel.ExecuteSearch()).Result);      // creating one closes the open ones
            Assert.Equal(("Main Yard recount", "ranger", "Main Yard"), (oCheck.Description, oCheck.CreatedUsername, Assert.Single(oCheck.Lots).Description));
            // The first check was closed by the same user when the second was created.
            Assert.Equal("ranger", (string)m_oStore.InventoryChecks.Single(o => (string)o["Description"] == "Spring count")["ClosedUsername"]);

            // Selecting the check makes it the one that vehicle saves go to.
            Assert.True(await oModel.UISearchResultSelectedHandler(oCheck));
            Assert.True((await oModel.ExecuteSaveInventoryCheckVehicle(new SaveVehicleRequest { JobID = 20001, LotID = 1, LotRow = "B", LotSlot = "7" })).Success);
            Assert.False((await oModel.ExecuteSaveInventoryCheckVehicle(new SaveVehicleRequest { JobID = 20001, LotID = 2 })).Success);       // not a lot of this check
            InventoryCheckVehicleDataObject oVehicle = Assert.Single((await oModel.ExecuteListInventoryCheckVehicles(oCheck.InventoryCheckID)).Result);
            // Each scanned vehicle records its place, its user and TestApp's last position,
            // converted with ToOTALatitude.
            Assert.Equal((20001L, 1L, "B", "7", "ranger", TestApp.Position.LastPosition.ToOTALatitude()),
                (oVehicle.JobID, oVehicle.LotID, oVehicle.LotRow, oVehicle.LotSlot, oVehicle.CreatedUsername, oVehicle.Latitude));

            Assert.True((await oModel.ExecuteCloseAllInventoryChecks()).Success);
            Assert.Empty((await oModel.ExecuteSearch()).Result);
            // With every check closed, a vehicle can no longer be saved.
            Assert.False((await oModel.ExecuteSaveInventoryCheckVehicle(new SaveVehicleRequest { JobID = 20001, LotID = 1 })).Success);
        }

        [Fact]
        public async Task UnknownSessionIsReportedAsTheModelsReportErrors()
        {
            // No login here: the configuration is given a session ID the server does not know.
            await new ConfigurationDataModel().Set<long>("SessionID", 424242L);

            ExecuteResult<List<StorageJobSummary>> oSearch = await new SearchModel().ExecuteSearch(new SearchQuery { ShowActive = true });
            ExecuteResult oNote = await new AddNoteModel().Execute("Lost session");
            ExecuteResult<List<SearchResult>> oChecks = await new InventoryCheckModel().ExecuteSearch();

            // The search passes through the server's code and message.
            Assert.Equal((false, RangerStore.ERROR_SESSION_CLOSED, "Session 424242 is closed or unknown."), (oSearch.Success, oSearch.ErrorCode, oSearch.ErrorMessage));
            // Note and inventory-check calls report the same closed-session code.
            Assert.Equal((false, RangerStore.ERROR_SESSION_CLOSED, false, RangerStore.ERROR_SESSION_CLOSED), (oNote.Success, oNote.ErrorCode, oChecks.Success, oChecks.ErrorCode));
        }
    }
}
