/*
 * Drives a lot's detail menu on the device and checks both the printed screens and what the
 * fixture's RangerStore recorded: calls, violations, patrol jobs and sessions. Each device run
 * logs in, opens a row of Main by index, then follows steps built from helpers such as
 * RequestPatrol, Category and AddRepeat. Every violation test requests a patrol first. Actions
 * placed in the step lists change the server between screens, for example by saving violations
 * directly or by refusing calls. The last test skips the device and calls the app library in
 * process through TestApp, then waits for its outbox to deliver LPR data. All store reads go
 * through Read, which takes the store's lock.
 */
extern alias RangerServerApp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.Models.PrivateProperty.LprAssistant;
using QuameFen.Shared.Core.Models.Session;
using RangerServerApp::RangerServer;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// A lot's detail menu driven on the device (lot summary, patrol request, patrol status, violations, violation types, the outbox while
    /// the server is down), and the LPR assistant's supplemental data through the outbox.
    /// </summary>
    [Collection("App")]
    public class LotDetailTests : IClassFixture<RangerServerFixture>
    {
        /// <summary>
        /// Shared by the class's tests, so the store also holds other tests' sessions, calls and
        /// violations.
        /// </summary>
        private readonly RangerServerFixture m_oServer;

        public LotDetailTests(RangerServerFixture oServer)
        {
            m_oServer = oServer;
        }

        #region Helpers

        /// <summary>
        /// Reads in this class go through Read so that they hold the store's lock.
        /// </summary>
        private RangerStore Store => m_oServer.Store;

        /// <summary>Logs in as the user, opens the lot at this index of Main, then runs the steps.</summary>
        private string Device(int iLot, params object[] oSteps) =>
            DeviceRunner.Run(m_oServer.Url, DeviceRunner.UserLogin.Append("item ranger_main_fragment_list " + iLot).Concat(oSteps).ToArray());

        /// <summary>
        /// As these tests use it, row 0 opens the lot summary and row 1 the patrol request. Once a
        /// patrol is assigned, rows 2 to 5 open patrol status, patrol summary, violations and
        /// violation types.
        /// </summary>
        private static string Category(int iRow) => "item ranger_pp_lotdetail_category_fragment_list " + iRow;

        /// <summary>Requests a patrol for the lot (or its whole property), waits for the push to bring it, closes the alerts and goes back to the menu.</summary>
        private static object[] RequestPatrol(bool bProperty = false) =>
            new object[] { Category(1), "tap ranger_pp_lotdetail_patrolassignment_fragment_assignment_button" }
            .Concat(bProperty ? new[] { "check ranger_pp_lotdetail_patrolassignment_request_fragment_radio_property" } : new string[0])
            .Concat(new[] { "tap ranger_pp_lotdetail_patrolassignment_request_fragment_submit_button", "dialog ok", "dialog ok" })
            .Concat(bProperty ? new[] { "dialog ok" } : new string[0]).Append("back").ToArray();

        /// <summary>Adds a violation of one type in repeat mode (type and licence only), from the violation list.</summary>
        private static string[] AddRepeat(string sType, string sLicense) =>
            new[] { "menu ranger_menu_item_new", "menu ranger_menu_item_repeat", "select ranger_pp_lotdetail_violations_add_fragment_violationtype_spinner1 " + sType,
                "type ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit " + sLicense, "tap ranger_pp_lotdetail_violations_add_fragment_add_next_button" };

        /// <summary>
        /// Takes the store's lock so a read does not race with the server's own threads writing the
        /// store.
        /// </summary>
        private T Read<T>(Func<RangerStore, T> fRead)
        {
            lock (Store)
                return fRead(Store);
        }

        /// <summary>
        /// Every stored violation with this plate. Each test uses its own plates, so Single and [0]
        /// pick this test's record.
        /// </summary>
        private JObject[] Saved(string sLicense) => Read(o => o.Violations.Where(v => v.Str("license") == sLicense).ToArray());

        /// <summary>The row of the last printed list that shows this plate.</summary>
        private static string Row(string sOutput, string sPlate) => DeviceRunner.Last(sOutput).Split('\n').Last(o => o.StartsWith("Plate: " + sPlate));
        #endregion

        [Fact]
        public void LotSummaryShowsTheLotAndDrivingDirectionsStartTheMap()
        {
            // Lot 0 is opened; its row 0 is the summary, and the directions button is tapped.
            string sOutput = Device(0, Category(0), "tap ranger_pp_lotdetail_lotsummary_fragment_drivingdirections_button");

            // Carriage returns are removed so the expected "\n" layout matches output written with
            // either line ending.
            Assert.Contains("=== Lot - Oak Tower - Resident Lot (RangerCategoryActivity) ===\n  ranger_pp_lotdetail_category_fragment_list ListView 4 rows", sOutput.Replace("\r", ""));
            string sScreen = DeviceRunner.Last(sOutput);
            Assert.Contains("ranger_pp_lotdetail_lotsummary_fragment_address_text TextView 25 Oak St, Springfield, IL 62702", sScreen);
            Assert.Contains("ranger_pp_lotdetail_lotsummary_fragment_gated_text TextView YES", sScreen);
            // The directions button prints a VIEW intent carrying the lot's coordinates.
            Assert.Contains("[intent] android.intent.action.VIEW google.navigation:q=39.8012,-89.644", sScreen);
        }

        [Fact]
        public void PatrolRequestedForThePropertyArrivesByPush()
        {
            // Lot 2 is opened, a patrol is requested for its whole property, and then the patrol
            // summary row is opened.
            string sOutput = Device(2, RequestPatrol(true).Append(Category(3)).ToArray());

            Assert.Contains("[dialog] Assignment Requested: Patrol assignment has been requested.", sOutput);
            Assert.Contains("Lot: Riverside Plaza - Garage", sOutput);
            Assert.Contains("[3] Patrol Summary | Patrol information", sOutput);
            string sScreen = DeviceRunner.Last(sOutput);
            Assert.Contains("ranger_pp_lotdetail_patroldetail_fragment_lotname_text TextView Riverside Plaza - North Lot", sScreen);
            Assert.Contains("ranger_pp_lotdetail_patroldetail_fragment_status_text TextView ASSIGNED", sScreen);
            // The newest saveFromSession call is taken as this test's request.
            JObject oRequest = Read(o => o.Calls.Last(c => c.Method == "saveFromSession").Payload);
            Assert.Equal((3001L, true), (oRequest.Long("CompanyLotID"), oRequest.Bool("AllLotsInProperty")));
            // The property request left two patrol jobs assigned to the session named in the
            // payload.
            Assert.Equal(2, Read(o => o.Sessions[oRequest.Long("SessionID")].AssignedPatrolJobIDs.Count));
        }

        [Fact]
        public void PatrolStatusIsSetEnRouteThenArrived()
        {
            // Three steps: open the status editor, pick the status, save.
            string[] EditStatus(string sStatus) => new[] { "tap ranger_pp_lotdetail_patrolstatus_fragment_edit_button",
                "select ranger_pp_lotdetail_patrolstatus_edit_fragment_status_spinner " + sStatus, "tap ranger_pp_lotdetail_patrolstatus_edit_fragment_save_button" };
            // Requests a patrol, sets two statuses in turn, then goes back to the menu to read the
            // summary.
            string sOutput = Device(0, RequestPatrol().Append(Category(2)).Concat(EditStatus("Enroute")).Concat(EditStatus("Arrived"))
                .Concat(new[] { "back", Category(3) }).ToArray());

            Assert.Contains("ranger_pp_lotdetail_patrolstatus_fragment_status_text TextView Enroute", sOutput);
            Assert.Contains("ranger_pp_lotdetail_patrolstatus_fragment_status_text TextView Arrived", sOutput);
            string sScreen = DeviceRunner.Last(sOutput);
            Assert.Contains("ranger_pp_lotdetail_patroldetail_fragment_status_text TextView ARRIVED", sScreen);
            // The patrol job ID is read from the summary screen. Filtering calls by it ignores
            // other tests' saveStatus calls in the shared store.
            long lPatrolJobID = long.Parse(Regex.Match(sScreen, @"patroljobid_text TextView (\d+)").Groups[1].Value);
            // The first status comes with the assignment; the two edits follow in order and are
            // sent upper-cased.
            Assert.Equal(new[] { "ASSIGNED", "ENROUTE", "ARRIVED" }, Read(o => o.Calls.Where(c => c.Method == "saveStatus" && c.Payload.Obj("Context")?.Long("patrolJobID") == lPatrolJobID)
                .Select(c => c.Payload.Obj("Status").Str("status")).ToArray()));
            Assert.Equal("ARRIVED", Read(o => o.PatrolJobs.Single(j => j.Long("id") == lPatrolJobID).Str("status")));
        }

        [Fact]
        public void ViolationTypesAndTheLotsViolationsAreListedAndSortedBothWays()
        {
            // Runs once lot 1's menu is printed. It takes the newest open session of user ranger
            // and saves two violations straight into the store, SORT1 before SORT2.
            Action fTwoViolationsOnTheServer = () =>
            {
                lock (Store)
                {
                    long lSessionID = Store.Sessions.Values.Where(o => o.IsOpen && o.Username == "ranger").Max(o => o.SessionID);
                    foreach (string sLicense in new[] { "SORT1", "SORT2" })
                        Store.SaveViolation(new JObject { ["sessionID"] = lSessionID, ["companyLotID"] = 3002, ["violationTypeID"] = 12, ["license"] = sLicense, ["licenseState"] = "IL" });
                }
            };
            string sToggle = "tap ranger_pp_lotdetail_violations_list_fragment_toggle_button";
            // The two toggles flip the sort order and then flip it back.
            string sOutput = Device(1, new object[] { fTwoViolationsOnTheServer }.Concat(RequestPatrol()).Concat(new[] { Category(5), "back", Category(4), sToggle, sToggle }).ToArray());

            Assert.Contains("ListView 4 rows\n    [0] Fire lane | TOW\n    [1] Handicapped space | TOW\n    [2] No permit displayed | TOW\n    [3] Overnight parking | WARN", sOutput.Replace("\r", ""));
            // Splitting on the prompt makes the last three pieces the screens after opening the
            // violations, after the first toggle and after the second.
            string[] oScreens = sOutput.Split("\n> ");
            string sNewest = oScreens[^3], sOldest = oScreens[^2], sNewestAgain = oScreens[^1];
            Assert.Contains("SHOWING NEWEST FIRST", sNewest);
            // The check that SORT1's index is above 0 makes sure the plate is present. Otherwise
            // IndexOf's -1 would make the order comparison pass on its own.
            Assert.True(sNewest.IndexOf("Plate: SORT2") < sNewest.IndexOf("Plate: SORT1") && sNewest.IndexOf("Plate: SORT1") > 0);
            Assert.Contains("SHOWING OLDEST FIRST", sOldest);
            Assert.True(sOldest.IndexOf("Plate: SORT1") < sOldest.IndexOf("Plate: SORT2") && sOldest.IndexOf("Plate: SORT1") > 0);
            Assert.Contains("SHOWING NEWEST FIRST", sNewestAgain);
            // A violation saved on the server shows as an Opportunity and carries its stored ID.
            Assert.Contains("Plate: SORT1 (IL) | No permit displayed | Violation Status: Opportunity | Violation ID: " + Saved("SORT1").Single().Long("violationID"), sOldest);
        }

        [Fact]
        public void ViolationsAreAddedWithTheirVehicleAndTypesAndInRepeatModeAndOneWithoutTypeOrOfADisallowedTypeIsRefused()
        {
            // A prefix shared by the add screen's field names.
            string sAdd = "ranger_pp_lotdetail_violations_add_fragment_";
            // Tapping add with no type raises the validation dialog first. A full entry with two
            // types and vehicle details follows, then one repeat add of an allowed type. Last
            // comes a repeat add of Overnight parking, which the server refuses.
            string sOutput = Device(0, RequestPatrol().Concat(new[] { Category(4), "menu ranger_menu_item_new", $"tap {sAdd}add_button", "dialog ok",
                $"select {sAdd}violationtype_spinner1 Fire lane", $"select {sAdd}violationtype_spinner2 Handicapped space", $"select {sAdd}color_spinner Red",
                $"select {sAdd}make_spinner Honda", $"select {sAdd}model_spinner Civic", $"select {sAdd}licensestate_spinner Indiana", $"type {sAdd}licensenumber_edit ADD1",
                $"type {sAdd}year_edit 2018", $"type {sAdd}vin_edit 1HGCM82633A004352", $"type {sAdd}spacelandmark_edit 12", $"type {sAdd}drivernotes_edit blocking hydrant",
                $"tap {sAdd}add_button", "dialog ok", "dialog ok" }).Concat(AddRepeat("No permit displayed", "REP1")).Append("dialog ok")
                .Concat(AddRepeat("Overnight parking", "DIS1")).Append("dialog ok").ToArray());

            Assert.Contains("[dialog] Validation Error: Please choose a Violation Type.", sOutput);
            Assert.Contains("[dialog] Violation not Created: Violation could not be created.\n\nReason: Overnight parking is allowed", sOutput.Replace("\r", ""));
            // The refused plate never reaches the list.
            Assert.DoesNotContain("Plate: DIS1", DeviceRunner.Last(sOutput));
            JObject[] oAdded = Saved("ADD1");
            // Choosing two types in one entry stores two violations, one per type, in spinner
            // order.
            Assert.Equal(new[] { 11L, 13L }, oAdded.Select(o => o.Long("violationTypeID")));
            // Each stored record keeps the whole vehicle; the state chosen as Indiana is stored as
            // its code IN.
            Assert.All(oAdded, o => Assert.Equal("2018 Red Honda Civic IN 1HGCM82633A004352 12 blocking hydrant",
                string.Join(" ", new[] { "vehicleYear", "vehicleColor", "vehicleMake", "vehicleModel", "licenseState", "vin", "space", "driverNotes" }.Select(o.Str))));
            Assert.Equal(12L, Saved("REP1").Single().Long("violationTypeID"));
            Assert.Contains("[dialog] Violation Added: A violation was added.", sOutput);
            // A repeat-mode row has no VIN part, since only the type and plate were entered.
            Assert.Equal("Plate: REP1 (IL) | No permit displayed | Violation Status: Opportunity | Violation ID: " + Saved("REP1")[0].Long("violationID"), Row(sOutput, "REP1"));
            // Each of the two ADD1 violations gets its own row, with its own description and ID.
            foreach (JObject oViolation in oAdded)
                Assert.Contains($"Plate: ADD1 (IN) | VIN: 1HGCM82633A004352 | {oViolation.Str("violationDescription")} | Violation Status: Opportunity | Violation ID: {oViolation.Long("violationID")}",
                    DeviceRunner.Last(sOutput));
        }

        [Fact]
        public void ViolationAddedWhileTheServerIsDownIsKeptAndGoesOutFirstWhenItIsBack()
        {
            // Starts true so the assertion fails if the action that records the real value never
            // runs.
            bool bSentWhileDown = true;
            try
            {
                // After the violations list opens, the store refuses calls and DOWN1 is added. An
                // action then records whether DOWN1 reached the store and lifts the refusal. BACK1
                // is added once the server answers again.
                string sOutput = Device(2, RequestPatrol().Concat(new object[] { Category(4), (Action)(() => Store.RefuseCallsUntil = DateTime.MaxValue) })
                    .Concat(AddRepeat("Fire lane", "DOWN1")).Append((Action)(() => { bSentWhileDown = Saved("DOWN1").Any(); Store.RefuseCallsUntil = DateTime.MinValue; }))
                    .Concat(AddRepeat("Fire lane", "BACK1")).Concat(new[] { "dialog ok", "dialog ok" }).ToArray());

                Assert.False(bSentWhileDown);
                // While the server refuses calls, the row shows the violation as New with no ID.
                Assert.Contains("Plate: DOWN1 (IL) | Fire lane | Violation Status: New | Violation ID: Not Available", sOutput);
                long lDown = Saved("DOWN1").Single().Long("violationID"), lBack = Saved("BACK1").Single().Long("violationID");
                // A lower ID for DOWN1 shows it was saved before BACK1, the violation added after
                // the server came back.
                Assert.True(lDown < lBack);
                Assert.EndsWith("Violation ID: " + lDown, Row(sOutput, "DOWN1"));
                Assert.EndsWith("Violation ID: " + lBack, Row(sOutput, "BACK1"));
            }
            finally
            {
                // Clears the refusal even when the test fails, so other tests sharing the store
                // are not refused.
                Store.RefuseCallsUntil = DateTime.MinValue;
            }
        }

        #region LPR assistant

        [Fact]
        public async Task LprSupplementalDataGoesOutThroughTheOutbox()
        {
            // Starts the in-process app, points it at this fixture's server and logs in, before
            // any model call.
            TestApp.Start();
            m_oServer.Use();
            await TestApp.Login();
            try
            {
                // Queued must report true for the model call that adds LPR7's supplemental data.
                Assert.True(await TestApp.Queued(() => new LprAssistantModel().AddSupplementalData("LPR7", "IL", "Row 3", "rear plate", "LPR7", 0.97, "IL", 0.88, 1, new List<string> { "lpr-1.jpg" })));

                JObject oSaved = null;
                // Polls until the store holds LPR7's record; the lambda assigns oSaved so it can
                // be checked below.
                await TestApp.WaitFor(async () => (oSaved = Read(o => o.SupplementalData.FirstOrDefault(d => d.Str("License") == "LPR7"))) != null);
                Assert.Equal("IL Row 3 rear plate 0.97 0.88 lpr-1.jpg", string.Join(" ", oSaved.Str("LicenseState"), oSaved.Str("Location"), oSaved.Str("DriverNotes"),
                    oSaved.Str("LPRLicenseConfidence"), oSaved.Str("LPRLicenseStateConfidence"), oSaved.Field("Images")[0]));
                // The record carries the newest session, the one this test's login opened.
                Assert.Equal(Read(o => o.Sessions.Keys.Max()), oSaved.Long("SessionID"));
            }
            finally
            {
                // Logging out in finally keeps the in-process session from staying open after the
                // test.
                await new SessionModel().ExecuteLogout();
            }
        }
        #endregion
    }
}
