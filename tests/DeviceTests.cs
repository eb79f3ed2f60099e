/*
 * Runs the device program as a separate process for each test and feeds it screen commands on
 * standard input. It collects everything the device prints, then checks the printed screens and
 * the server fixture's store. DeviceRunner.Run gives each run a new temporary folder as its
 * storage, so every run starts logged out unless Restart passes the same folder again. A step is
 * either a command string, written in order, or an action that runs only after the screen for
 * every command sent so far has been printed. Tests use these actions to change server state in
 * the middle of a run.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// Runs the device program (a phone of its own, with its own storage) against a server, as a user drives it.
    /// </summary>
    public static class DeviceRunner
    {
        /// <summary>Runs the device on a new phone with the steps (a command, or an action run once the screen of the commands before it is printed), and returns what it printed.</summary>
        public static string Run(string sServerUrl, params object[] oSteps) => Run(sServerUrl, new Dictionary<string, string>(), oSteps);

        /// <summary>The same, with these environment variables set for the device (e.g. DROPBOX_ROOT).</summary>
        public static string Run(string sServerUrl, Dictionary<string, string> oEnvironment, params object[] oSteps)
        {
            // The phone's storage for this run. Restart swaps it for a kept folder through
            // oEnvironment, which is applied after these defaults.
            string sPhone = Directory.CreateTempSubdirectory("phone").FullName;
            // Device.dll is loaded from the test output folder through the dotnet host.
            // Redirecting standard input and output requires UseShellExecute to be false.
            ProcessStartInfo oStart = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Device.dll"))
            {
                RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
            };
            // HOME and XDG_DATA_HOME both point at the phone folder, so the device's data lands
            // there under either convention.
            oStart.Environment["HOME"] = oStart.Environment["XDG_DATA_HOME"] = sPhone;
            oStart.Environment["DEVICE_LOG"] = Path.Combine(sPhone, "device.log");
            // Points the device at this fixture's server URL.
            oStart.Environment["RANGER_SERVICE_HOST"] = sServerUrl;
            // Caller variables are set after the defaults, so they override them; Restart relies
            // on this to reuse one folder.
            foreach (KeyValuePair<string, string> oVariable in oEnvironment)
                oStart.Environment[oVariable.Key] = oVariable.Value;
            // OutputDataReceived fires on another thread, so every read and write of sbOutput
            // holds its lock.
            StringBuilder sbOutput = new StringBuilder();
            using Process oDevice = Process.Start(oStart);
            oDevice.OutputDataReceived += (sender, e) => { lock (sbOutput) sbOutput.AppendLine(e.Data); };
            oDevice.BeginOutputReadLine();
            // The number of commands written so far; an action waits until that many screens have
            // started printing.
            int iSent = 0;
            foreach (object oStep in oSteps)
            {
                if (oStep is Action fStep)
                {
                    // Waits up to 60 seconds for two things. Splitting the output on the prompt
                    // must give more than iSent pieces, which means at least iSent prompts. A
                    // "===" screen header must also appear after the last prompt. With three login
                    // commands sent, iSent is 3, so the output needs three prompts and the main
                    // screen's header after the third.
                    SpinWait.SpinUntil(() => { lock (sbOutput) { string s = sbOutput.ToString(); return s.Split("\n> ").Length > iSent && s.LastIndexOf("===") > s.LastIndexOf("\n> "); } }, 60000);
                    fStep();
                }
                else
                {
                    // Commands are not paced; the device reads them from its input one after
                    // another.
                    oDevice.StandardInput.WriteLine((string)oStep);
                    iSent++;
                }
            }
            // Closing input ends the command stream. WaitForExit() with no timeout also waits for
            // the asynchronous output handlers, so sbOutput is complete when it is returned.
            oDevice.StandardInput.Close();
            oDevice.WaitForExit();
            return sbOutput.ToString();
        }

        /// <summary>Runs the device on this phone folder, kept between runs, so a second run is a restart.</summary>
        public static string Restart(string sServerUrl, string sPhone, params object[] oSteps) => Run(sServerUrl,
            new Dictionary<string, string> { ["HOME"] = sPhone, ["XDG_DATA_HOME"] = sPhone, ["DEVICE_LOG"] = Path.Combine(sPhone, "device.log") }, oSteps);

        /// <summary>The screen printed after the last command.</summary>
        public static string Last(string sOutput) => sOutput.Substring(sOutput.LastIndexOf("\n> ") + 1);

        /// <summary>
        /// Types the username and the password, then taps the login button; tests spread these as
        /// their first steps.
        /// </summary>
        public static readonly string[] UserLogin = { "type login_fragment_username_edit ranger", "type login_fragment_password_edit ranger123", "tap login_fragment_login_button" };
    }

    /// <summary>
    /// The screens driven as a user drives them: the device program (a phone of its own, with its own storage) runs the app against the server stand-in.
    /// </summary>
    public class DeviceTests : IClassFixture<RangerServerFixture>
    {
        /// <summary>
        /// Shared by every test in the class through IClassFixture, so sessions from earlier tests
        /// stay in the store.
        /// </summary>
        private readonly RangerServerFixture m_oServer;

        public DeviceTests(RangerServerFixture oServer)
        {
            m_oServer = oServer;
        }

        private string Device(params object[] oSteps) => DeviceRunner.Run(m_oServer.Url, oSteps);

        private static string Last(string sOutput) => DeviceRunner.Last(sOutput);

        private static readonly string[] UserLogin = DeviceRunner.UserLogin;

        [Fact]
        public void UserLogsInAndMainListsTheSessionLotsWithCounts()
        {
            // After login, Main lists the session's lots, each with its waiting and violation
            // counts.
            string sScreen = Last(Device(UserLogin[0], UserLogin[1], UserLogin[2]));

            Assert.Contains("(RangerMainActivity)", sScreen);
            Assert.Contains("[0] Oak Tower - Resident Lot | 0 waiting, 0 violations", sScreen);
            Assert.Contains("[5] Log Out", sScreen);
        }

        [Fact]
        public void WrongPasswordShowsTheServerMessageAndEmptyFieldIsRefused()
        {
            // The wrong password brings up the server's failure dialog. After that dialog is
            // dismissed, the username is typed with no text and login is tapped again.
            string sOutput = Device("type login_fragment_username_edit ranger", "type login_fragment_password_edit nope", "tap login_fragment_login_button",
                "dialog ok", "type login_fragment_username_edit", "tap login_fragment_login_button");

            Assert.Contains("[dialog] Login Failure: Invalid username or password.", sOutput);
            Assert.Contains("[dialog] Login Error: Invalid username.  Please try again.", Last(sOutput));
            // Neither attempt may reach the main screen.
            Assert.DoesNotContain("RangerMainActivity", sOutput);
        }

        [Fact]
        public void DriverLogsIn()
        {
            // A driver logs in with company, truck, driver number and PIN instead of a username
            // and password.
            string sScreen = Last(Device("check login_fragment_radio_driver", "type login_fragment_company_edit 102", "type login_fragment_truck_edit 3",
                "type login_fragment_driver_edit 21", "type login_fragment_pin_edit 2121", "tap login_fragment_login_button"));

            Assert.Contains("(RangerMainActivity)", sScreen);
            Assert.Contains("[3] Log Out", sScreen);
            lock (m_oServer.Store)
            {
                // The store keeps sessions from other tests too; the highest key is taken as the
                // session this login just opened.
                var oSession = m_oServer.Store.Sessions[m_oServer.Store.Sessions.Keys.Max()];
                Assert.Equal(("driver21", "3", "21", 102L), (oSession.Username, oSession.TruckNo, oSession.DriverNo, (long)oSession.CompanyID));
            }
        }

        [Fact]
        public void LogoutFromMainReturnsToLoginClosesTheSessionAndARestartOpensLogin()
        {
            // One folder is used for both runs, so the second run starts from what the first one
            // stored.
            string sPhone = Directory.CreateTempSubdirectory("phone").FullName;

            // Main's row 5 is Log Out for a user, per the first test.
            string sOutput = DeviceRunner.Restart(m_oServer.Url, sPhone, UserLogin[0], UserLogin[1], UserLogin[2], "item ranger_main_fragment_list 5", "tap logout_fragment_logout_button");
            // "screen" only prints the current screen, showing where the app opens after the
            // restart.
            string sRestart = DeviceRunner.Restart(m_oServer.Url, sPhone, "screen");

            Assert.Contains("logout_fragment_logout_text TextView You have been logged out.", sOutput);
            Assert.Contains("(RangerLoginActivity)", Last(sOutput));
            Assert.Contains("(RangerLoginActivity)", Last(sRestart));
            lock (m_oServer.Store)
            {
                var oSession = m_oServer.Store.Sessions[m_oServer.Store.Sessions.Keys.Max()];
                // The device's logout closed the session on the server, with the reason "Logged
                // out".
                Assert.Equal((false, "Logged out"), (oSession.IsOpen, oSession.ClosedReason));
            }
        }

        [Fact]
        public void LogoutOfASessionClosedOnTheServerIsForced()
        {
            // Runs once the main screen is printed. It closes every session in the store,
            // including other tests' sessions, so the device's logout finds its session already
            // ended.
            Action fCloseSessions = () => { lock (m_oServer.Store) foreach (var oSession in m_oServer.Store.Sessions.Values) oSession.ClosedTime = DateTime.UtcNow; };
            string sOutput = Device(UserLogin[0], UserLogin[1], UserLogin[2], fCloseSessions, "item ranger_main_fragment_list 5");

            Assert.Contains("Your session has ended. You have been logged out.", Last(sOutput));
        }
    }
}
