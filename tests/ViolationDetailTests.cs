/*
 * Each test drives one scripted run through DeviceRunner against the in-process server, and points
 * DROPBOX_ROOT at a temp folder. The run logs in, requests a patrol for a lot, adds a violation
 * for a unique plate, and then performs the test's own steps. Actions mixed into the steps change
 * the server's store partway through the run. Afterwards the tests check three things: the printed
 * screens, the store's violations and recorded calls, and the files in the Dropbox folder. This
 * class is not in the "App" collection, so it runs beside the in-process app tests.
 */
extern alias RangerServerApp;

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using RangerServerApp::RangerServer;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// A violation opened from the lot's violation list and worked on the device: summary, status and tow status (job 9), signature (10),
    /// pictures (11), location (12), and the Dropbox uploads behind them (19), each on a new phone with a Dropbox folder of its own.
    /// </summary>
    public class ViolationDetailTests : IClassFixture<RangerServerFixture>
    {
        private readonly RangerServerFixture m_oServer;
        /// <summary>
        /// xUnit creates a new instance for each test, so each test gets its own Dropbox folder.
        /// </summary>
        private readonly string m_sDropbox = Directory.CreateTempSubdirectory("dropbox").FullName;

        public ViolationDetailTests(RangerServerFixture oServer)
        {
            m_oServer = oServer;
        }

        #region Helpers

        private RangerStore Store => m_oServer.Store;

        /// <summary>
        /// Logs in as a driver: company 101, truck 12, driver 7. Truck 12 is how the tow test finds
        /// this session.
        /// </summary>
        private static readonly string[] DriverLogin = { "check login_fragment_radio_driver", "type login_fragment_company_edit 101", "type login_fragment_truck_edit 12",
            "type login_fragment_driver_edit 7", "type login_fragment_pin_edit 1234", "tap login_fragment_login_button" };

        /// <summary>Logs in, opens the lot at this index of Main, requests its patrol, adds a violation for the plate, then runs the steps.</summary>
        private string Device(string[] oLogin, int iLot, string sLicense, params object[] oSteps) =>
            DeviceRunner.Run(m_oServer.Url, new Dictionary<string, string> { ["DROPBOX_ROOT"] = m_sDropbox }, oLogin.Concat(new object[] { "item ranger_main_fragment_list " + iLot,
                Lot(1), "tap ranger_pp_lotdetail_patrolassignment_fragment_assignment_button", "tap ranger_pp_lotdetail_patrolassignment_request_fragment_submit_button",
                "dialog ok", "dialog ok", "back", Lot(4) }).Concat(Add(sLicense)).Append("dialog ok").Concat(oSteps).ToArray());

        /// <summary>Adds a violation (Fire lane) for the plate in repeat mode, from the violation list.</summary>
        private static string[] Add(string sLicense) => new[] { "menu ranger_menu_item_new", "menu ranger_menu_item_repeat",
            "select ranger_pp_lotdetail_violations_add_fragment_violationtype_spinner1 Fire lane",
            "type ranger_pp_lotdetail_violations_add_fragment_licensenumber_edit " + sLicense, "tap ranger_pp_lotdetail_violations_add_fragment_add_next_button" };

        /// <summary>
        /// In the lot's detail list, row 1 opens the patrol assignment and row 4 the violation
        /// list, as Device uses them.
        /// </summary>
        private static string Lot(int iRow) => "item ranger_pp_lotdetail_category_fragment_list " + iRow;

        /// <summary>
        /// The tests use these rows: 0 pictures, 1 signature, 2 tow status, 3 location, 4 summary,
        /// 5 status.
        /// </summary>
        private static string Detail(int iRow) => "item ranger_shared_category_fragment_list " + iRow;

        /// <summary>
        /// Opens the first violation in the lot's list.
        /// </summary>
        private const string OPEN = "item ranger_pp_lotdetail_violations_list_fragment_list 0";

        private T Read<T>(Func<RangerStore, T> fRead)
        {
            // The server changes the store during the run, so reads lock the same object.
            lock (Store)
                return fRead(Store);
        }

        /// <summary>
        /// Single throws unless exactly one saved violation has this plate, which is why each test
        /// uses its own plate.
        /// </summary>
        private JObject Saved(string sLicense) => Read(o => o.Violations.Single(v => v.Str("license") == sLicense));

        /// <summary>
        /// Returns the payloads in the order the server recorded the calls.
        /// </summary>
        private JObject[] Calls(string sMethod, long lViolationID) => Read(o => o.Calls.Where(c => c.Method == sMethod && c.Payload.Long("violationID") == lViolationID).Select(c => c.Payload).ToArray());

        /// <summary>The files in the violation's Dropbox folder (e.g. ViolationPhotos), by name.</summary>
        private string[] Dropbox(long lViolationID, string sFolder)
        {
            // The upload layout is Company101/Active/Violation{id}/{folder} under the Dropbox
            // root.
            string sPath = Path.Combine(m_sDropbox, "Company101", "Active", "Violation" + lViolationID, sFolder);
            // A missing folder yields an empty array, so count assertions fail with a count rather
            // than an exception.
            return Directory.Exists(sPath) ? Directory.GetFiles(sPath).Select(Path.GetFileName).Order().ToArray() : new string[0];
        }

        /// <summary>
        /// Sorted so it can be compared with the sorted file list.
        /// </summary>
        private string[] DocumentPaths(long lViolationID) => Read(o => o.DocumentReferences.Where(d => d.Long("violationID") == lViolationID).Select(d => d.Str("path")).Order().ToArray());

        /// <summary>What was printed after the command, up to the next one.</summary>
        private static string After(string sOutput, string sCommand)
        {
            // Adding 2 skips the "> " prompt, so the text starts at the command itself.
            string sAfter = sOutput.Substring(sOutput.IndexOf("> " + sCommand) + 2);
            // The appended "\n> " makes a last command run to the end of the output. For ">
            // a\nX\n> b" and command "a", the result is "a\nX".
            return sAfter.Substring(0, (sAfter + "\n> ").IndexOf("\n> "));
        }
        #endregion

        [Fact]
        public void ViolationOpensFromTheListAndItsSummaryStatusAndTowStatusReachTheServer()
        {
            // The tow job a dispatcher gave to another truck: a tow-now violation, WAITING, that the driver finds in the Garage's list
            Action fTowAssignedElsewhere = () =>
            {
                // Locked so the server never sees a half-built violation.
                lock (Store)
                {
                    // The newest open session on truck 12 is the one the driver login just
                    // created.
                    long lSessionID = Store.Sessions.Values.Where(o => o.IsOpen && o.TruckNo == "12").Max(o => o.SessionID);
                    Store.SaveViolation(new JObject { ["sessionID"] = lSessionID, ["companyLotID"] = 3002, ["violationTypeID"] = 11, ["license"] = "TOW1", ["licenseState"] = "IL", ["isTowNow"] = true });
                    // Assigning the tow to another driver and truck is what makes the app warn
                    // before its tow status is edited.
                    Store.Violations.Last()["towJobAssignedDriverNumber"] = "9";
                    Store.Violations.Last()["towJobAssignedTruckNumber"] = "99";
                }
            };
            string sSummary = "ranger_pp_violationdetail_violationsummary_edit_fragment_", sTow = "ranger_pp_violationdetail_towstatus_edit_fragment_";
            // Opens the tow edit, accepts the warning, picks the status, then fills that status's
            // field. Spinner fields are selected and the others are typed.
            string[] EditTow(string sStatus, string sField, string sValue) => new[] { "tap ranger_pp_violationdetail_towstatus_fragment_edit_button", "dialog ok",
                $"select {sTow}status_spinner {sStatus}", sField.EndsWith("spinner") ? $"select {sTow}{sField} {sValue}" : $"type {sTow}{sField} {sValue}", $"tap {sTow}save_button" };
            // After the status and summary edits, the script backs out, adds the tow job, waits
            // for the app to pick it up and reopens the list. The later asserts on TOW1 assume the
            // opened row is that tow.
            string sOutput = Device(DriverLogin, 1, "DET1", new object[] { OPEN, Detail(5), "tap ranger_pp_violationdetail_violationstatus_fragment_edit_button",
                "select ranger_pp_violationdetail_violationstatus_edit_fragment_status_spinner Validated",
                "type ranger_pp_violationdetail_violationstatus_edit_fragment_drivernotes_text owner called", "tap ranger_pp_violationdetail_violationstatus_edit_fragment_save_button",
                "back", Detail(4), "tap ranger_pp_violationdetail_violationsummary_fragment_edit_button", $"type {sSummary}year_edit 2019", $"select {sSummary}color_spinner Blue",
                $"select {sSummary}make_spinner Honda", $"select {sSummary}model_spinner Civic", $"type {sSummary}casenumber_edit CASE-9", $"type {sSummary}spacelandmark_edit B12",
                $"tap {sSummary}save_button", "dialog ok", "back", "back", fTowAssignedElsewhere, "wait 3000", "dialog ok", "dialog ok", "back", Lot(4), OPEN, Detail(2) }
                .Concat(EditTow("Hooked", "droppedfee_text", "150")).Concat(EditTow("Dropped", "lot_spinner", "North Yard")).Concat(EditTow("Quick Clear", "ticketnumber_text", "T-77")).ToArray());

            // This title is expected while the new violation has no vehicle description.
            Assert.Contains("=== Violation - No Vehicle Description (RangerCategoryActivity) ===", sOutput);
            Assert.Contains("ranger_pp_violationdetail_violationstatus_fragment_status_text TextView Validated", sOutput);
            Assert.Contains("ranger_pp_violationdetail_violationsummary_fragment_vehicledescription_text TextView 2019 Blue Honda Civic", sOutput);
            JObject oDetail = Saved("DET1");
            // The status is stored upper-case, whatever label the spinner shows.
            Assert.Equal("VALIDATED owner called", oDetail.Str("status") + " " + oDetail.Str("driverNotes"));
            Assert.Equal("2019 Blue Honda Civic CASE-9 B12", string.Join(" ", new[] { "vehicleYear", "vehicleColor", "vehicleMake", "vehicleModel", "caseNumber", "space" }.Select(oDetail.Str)));

            Assert.Contains("[dialog] Edit Tow Status: This Tow is assigned to a different driver.", sOutput);
            foreach ((string sStatus, string sField) in new[] { ("Hooked", "droppedfee_text"), ("Dropped", "lot_spinner"), ("Quick Clear", "ticketnumber_text") })
            {
                string sScreen = After(sOutput, $"select {sTow}status_spinner {sStatus}");
                // After each status is picked, exactly its own field appears on the screen and the
                // other two do not.
                Assert.Equal(new[] { sField }, new[] { "droppedfee_text", "lot_spinner", "ticketnumber_text" }.Where(f => sScreen.Contains(sTow + f)));
            }
            long lTowID = Saved("TOW1").Long("violationID");
            // Each entry joins status id, fee, lot id and ticket with spaces, so empty parts leave
            // extra spaces. A lot id of 0 or none prints as empty, so "1018  2 " is the Dropped
            // edit with lot 2. The three entries follow the order of the edits.
            Assert.Equal(new[] { "1005 150  ", "1018  2 ", "1006   T-77" }, Calls("handleTowJobStatus", lTowID)
                .Select(o => string.Join(" ", o.Long("towJobStatusID"), o.Str("towJobDroppedFee"), o.Long("towJobLotID") is long l && l > 0 ? l.ToString() : "", o.Str("towJobTicketNumber"))));
            Assert.Equal("QUICKCLEAR", Saved("TOW1").Str("towJobStatus"));
            // Last returns the final screen printed.
            Assert.Contains("ranger_pp_violationdetail_towstatus_fragment_status_text TextView Quick Clear", DeviceRunner.Last(sOutput));
        }

        [Fact]
        public void ViolationIsSignedAndTheSignatureIsUploadedAndReferencedOnTheServer()
        {
            // Saving a blank signature fails first. The view is then tapped and saved, and the
            // wait leaves time for the upload.
            string sOutput = Device(DeviceRunner.UserLogin, 0, "SIG1", OPEN, Detail(1), "tap ranger_pp_violationdetail_signature_fragment_sign_button",
                "tap ranger_pp_violationdetail_signature_edit_fragment_save_button", "dialog ok", "tap ranger_pp_violationdetail_signature_edit_fragment_signatureView",
                "tap ranger_pp_violationdetail_signature_edit_fragment_save_button", "wait 5000");

            // The dialog text must match the app's message character for character.
            Assert.Contains("[dialog] Signature: The signarure is blank.  Please try again.", sOutput);
            Assert.Contains("ranger_pp_violationdetail_signature_fragment_signature_text TextView No", sOutput);
            // Once signed, the text shows a time such as "10:11 on ".
            Assert.Matches(@"ranger_pp_violationdetail_signature_fragment_signature_text TextView \d\d:\d\d on ", DeviceRunner.Last(sOutput));
            long lViolationID = Saved("SIG1").Long("violationID");
            string sSignature = Assert.Single(Dropbox(lViolationID, "ViolationSignatures"));
            // The file name carries the violation id and company 101.
            Assert.Matches($@"^SigViolation_D.*_V{lViolationID}_C101\.png$", sSignature);
            // The server keeps exactly one document reference, pointing at the uploaded file.
            Assert.Equal(new[] { $"/Company101/Active/Violation{lViolationID}/ViolationSignatures/{sSignature}" }, DocumentPaths(lViolationID));
        }

        [Fact]
        public void TwoPicturesAreTakenUploadedAndShownAsThumbnailsAndOneOpensInThePager()
        {
            // Two pictures, then a tap on the second thumbnail opens it in the pager.
            string sOutput = Device(DeviceRunner.UserLogin, 0, "PIC1", OPEN, Detail(0), "menu menu_item_camera", "wait 2000", "menu menu_item_camera", "wait 3000",
                "item vehicle_picture_grid_content 1");

            Assert.Contains("[intent] android.media.action.IMAGE_CAPTURE  output=file://", sOutput);
            // Line endings are normalized before comparing the thumbnail list.
            Assert.Contains("vehicle_picture_grid_content GridView 2 rows\n    [0] picture 64x48\n    [1] picture 128x96", sOutput.Replace("\r", ""));
            string sPager = DeviceRunner.Last(sOutput);
            Assert.Contains("(RangerViolationPicturePagerActivity)", sPager);
            // The pager shows the tapped second picture, which has the larger size.
            Assert.Contains("image ImageView picture 128x96", sPager);
            long lViolationID = Saved("PIC1").Long("violationID");
            string[] oPhotos = Dropbox(lViolationID, "ViolationPhotos");
            Assert.Equal(2, oPhotos.Length);
            Assert.All(oPhotos, o => Assert.Matches($@"^PhoViolation_D.*_V{lViolationID}_C101\.jpg$", o));
            Assert.Equal(oPhotos.Select(o => $"/Company101/Active/Violation{lViolationID}/ViolationPhotos/{o}"), DocumentPaths(lViolationID));
        }

        [Fact]
        public void LocationScreenShowsTheViolationsMarker()
        {
            // The position is set right after login, and the wait lets the app pick it up before
            // the violation is added.
            string sOutput = Device(DeviceRunner.UserLogin.Concat(new[] { "gps 39.8013 -89.6441", "wait 9000" }).ToArray(), 0, "LOC1", OPEN, Detail(3));

            string sScreen = DeviceRunner.Last(sOutput);
            Assert.Contains("(RangerViolationLocationMapActivity)", sScreen);
            // The single marker sits at the position set above.
            Assert.Contains("map 1 markers\n    [0] marker at (39.8013, -89.6441)", sScreen.Replace("\r", ""));
        }

        [Fact]
        public void PictureOfAViolationTakenOfflineIsRenamedWithItsIdAndUploaded()
        {
            // Resetting in finally keeps the shared fixture's server accepting calls after a
            // failure.
            try
            {
                // With calls refused, OFF1 is saved only on the phone and photographed there.
                // Calls are then accepted, BACK1 is added, and OFF1 is reopened at row 1 after the
                // sync for a second picture.
                string sOutput = Device(DeviceRunner.UserLogin, 0, "SEEN1", new object[] { (Action)(() => Store.RefuseCallsUntil = DateTime.MaxValue) }
                    .Concat(Add("OFF1")).Concat(new object[] { OPEN, Detail(0), "menu menu_item_camera", "back", "back", (Action)(() => Store.RefuseCallsUntil = DateTime.MinValue) })
                    .Concat(Add("BACK1")).Concat(new[] { "wait 3000", "dialog ok", "dialog ok", "item ranger_pp_lotdetail_violations_list_fragment_list 1", Detail(0),
                        "menu menu_item_camera", "wait 5000" }).ToArray());

                long lViolationID = Saved("OFF1").Long("violationID");
                // Offline the violation has no server id yet.
                Assert.Contains("Plate: OFF1 (IL) | Fire lane | Violation Status: New | Violation ID: Not Available", sOutput);
                // The first picture is named with _TG, 32 hex digits and the company, because the
                // violation has no id yet.
                Assert.Matches(@"IMAGE_CAPTURE  output=file://\S*_TG[0-9a-f]{32}_C101\.jpg", After(sOutput, "menu menu_item_camera"));
                string[] oPhotos = Dropbox(lViolationID, "ViolationPhotos");
                Assert.Equal(2, oPhotos.Length);
                // Both pictures, including the offline one, end up named with the violation id the
                // server assigned.
                Assert.All(oPhotos, o => Assert.Matches($@"^PhoViolation_D.*_V{lViolationID}_C101\.jpg$", o));
                Assert.Equal(oPhotos.Select(o => $"/Company101/Active/Violation{lViolationID}/ViolationPhotos/{o}"), DocumentPaths(lViolationID));
            }
            finally
            {
                Store.RefuseCallsUntil = DateTime.MinValue;
            }
        }
    }
}
