/*
 * End-to-end tests of the app's background work on the simulated device: GPS reporting with
 * entering and leaving a lot's circle, and a push ping that raises an alert during a resumed
 * session. Each test runs scripted DeviceRunner commands, including "gps" fixes, "wait" pauses
 * and, in one case, an Action run at its place in the list, then checks the printed screens and
 * the RangerServerFixture store.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// The background models in the app on the device: push, GPS and geofences, alerts.
    /// </summary>
    public class BackgroundDeviceTests : IClassFixture<RangerServerFixture>
    {
        private readonly RangerServerFixture m_oServer;

        public BackgroundDeviceTests(RangerServerFixture oServer)
        {
            m_oServer = oServer;
        }

        [Fact]
        public void GpsIsReportedAndTheLotsCircleSetsTheAssignedPatrolArrivedThenDeparted()
        {
            // The patrol assignment is requested first; then a fix in the lot's circle must mark
            // it Arrived after 12 s, and a fix well away from it must mark it Departed after 35 s.
            string sOutput = DeviceRunner.Run(m_oServer.Url, DeviceRunner.UserLogin[0], DeviceRunner.UserLogin[1], DeviceRunner.UserLogin[2],
                "item ranger_main_fragment_list 1", "item ranger_pp_lotdetail_category_fragment_list 1",
                "tap ranger_pp_lotdetail_patrolassignment_fragment_assignment_button", "tap ranger_pp_lotdetail_patrolassignment_request_fragment_submit_button",
                "wait 3000", "dialog ok", "dialog ok", "back", "item ranger_pp_lotdetail_category_fragment_list 2",
                "gps 39.7812 -89.6498", "wait 12000", "back", "item ranger_pp_lotdetail_category_fragment_list 2",
                "gps 39.90 -89.70", "wait 35000", "back", "item ranger_pp_lotdetail_category_fragment_list 2");

            Assert.Contains("status_text TextView Arrived (Virtual)", sOutput);
            // Departed is looked for only in the last part of the output, so it has to be the
            // latest status, after Arrived.
            Assert.Contains("status_text TextView Departed (Virtual)", DeviceRunner.Last(sOutput));
            lock (m_oServer.Store)
            {
                // The store is locked while read because the fixture's server writes it; the job's
                // status on the server must match the Departed shown on the phone.
                Assert.Equal("@DEPARTED", (string)m_oServer.Store.PatrolJobs.Single(o => (long)o["id"] == 80001)["status"]);
                // Latitudes are stored as text with a hemisphere letter, so "N 39.9" matches only
                // the second fix, proving it was reported.
                Assert.Contains(m_oServer.Store.Sessions.Values.Last().GpsLog, o => ((string)o["Latitude"]).StartsWith("N 39.9"));
            }
        }

        [Fact]
        public void SessionKeptOnThePhoneIsResumedAtRestartAndAPingShowsAnAlertThatAppAlertsKeeps()
        {
            string sPhone = Directory.CreateTempSubdirectory("phone").FullName;
            // Sessions.Keys.Max() is read when the Action runs, not here, so the ping targets the
            // newest session on the server at that moment.
            Action fPing = () => new System.Net.Http.HttpClient().PostAsync(m_oServer.Url + "/stub/push?session=" + m_oServer.Store.Sessions.Keys.Max(), null).Wait();
            // The first start logs in and leaves its session in the phone directory; the session
            // count after it is the baseline.
            DeviceRunner.Restart(m_oServer.Url, sPhone, DeviceRunner.UserLogin);
            int iSessions = m_oServer.Store.Sessions.Count;

            // No login commands are given, so the main screen can appear only if the stored
            // session is resumed; the ping runs between the two waits.
            string sOutput = DeviceRunner.Restart(m_oServer.Url, sPhone, "wait 3000", fPing, "wait 3000", "dialog ok", "item ranger_main_fragment_list 3");

            Assert.StartsWith("=== Ranger (RangerMainActivity) ===", sOutput);
            Assert.Contains("[dialog] SignalR Ping: Received at", sOutput);
            Assert.Contains("[0] SignalR Ping | Received at", DeviceRunner.Last(sOutput));
            // An unchanged count shows the resumed session was reused rather than a new one
            // created on the server.
            Assert.Equal(iSessions, m_oServer.Store.Sessions.Count);
        }
    }
}
