/*
 * Tests push delivery from the server's stub endpoint through the app's push model to its
 * acknowledgements and patrol fetches. The static field initializers register a counting alert
 * manager before the single push model is built. Each test logs in, has the server send pushes and
 * polls the server store with TestApp.WaitFor, and always logs out in a finally block. Store reads
 * go through Read, which holds the store's lock.
 */
extern alias RangerServerApp;

using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.UI.Alert;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.Push;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.UI.Alert;
using RangerServerApp::RangerServer;
using TinyIoC;
using Xunit;

namespace QuameFen.Tests
{
    /// <summary>
    /// Push through the app's own classes (PushBackgroundModel -> RangerSignalRManager -> the real SignalR 2.4.2 client) against the server's hub stand-in.
    /// </summary>
    [Collection("App")]
    public class PushTests : IClassFixture<RangerServerFixture>
    {
        private readonly RangerServerFixture m_oServer;

        /// <summary>What the app registers at start beside TestApp's: an alert manager for the new patrol's alert, and push (started on login).</summary>
        private static readonly QuietAlertManager s_oAlerts = new QuietAlertManager();
        /// <summary>
        /// Static initializers run in textual order, so s_oAlerts is registered by Register before
        /// PushBackgroundModel is constructed.
        /// </summary>
        private static readonly PushBackgroundModel s_oPush = Register();

        private static PushBackgroundModel Register()
        {
            TinyIoCContainer.Current.Register<IAlertManager<RangerAlertType>>(s_oAlerts);
            return new PushBackgroundModel();
        }

        public PushTests(RangerServerFixture oServer)
        {
            TestApp.Start();
            oServer.Use();
            m_oServer = oServer;
            // Reading the field makes sure the static initializers, and so the registration, have
            // run before any test body.
            _ = s_oPush;
        }

        #region Helpers

        private class QuietAlertManager : IAlertManager<RangerAlertType>
        {
            /// <summary>
            /// Counts only Ping alerts reported through the overload with bAudible; Interlocked
            /// keeps the count exact if Notify is called from several threads.
            /// </summary>
            public int Pings;
            public bool Refresh() => true;
            public bool Notify(string sTitle, string sMessage, RangerAlertType eType, AlertPriority ePriority) => true;
            public bool Notify(string sTitle, string sMessage, RangerAlertType eType, AlertPriority ePriority, bool bAudible)
            {
                if (eType == RangerAlertType.Ping)
                    Interlocked.Increment(ref Pings);
                return true;
            }
        }

        private RangerStore Store => m_oServer.Store;

        /// <summary>
        /// The whole read, including any ToArray or Count inside fRead, runs under the lock, so
        /// callers get a consistent snapshot.
        /// </summary>
        private T Read<T>(Func<RangerStore, T> fRead)
        {
            lock (Store)
                return fRead(Store);
        }

        /// <summary>
        /// Counts the getByID calls the server recorded for this job; a second fetch would mean a
        /// push was handled twice.
        /// </summary>
        private int PatrolFetches(long lPatrolJobID) => Read(o => o.Calls.Count(c => c.Method == "getByID" && (long)c.Payload["ID"] == lPatrolJobID));

        /// <summary>Requests a patrol for lot 3001 and waits until the push has brought it into the app and was acknowledged; returns the job and the push's id.</summary>
        private async Task<(long PatrolJobID, string MessageID)> RequestPatrolByPush(long lSessionID)
        {
            Store.RefuseCallsUntil = DateTime.MaxValue;     // the first try fails: the request stays in the outbox until it is sent
            Assert.True(await TestApp.Queued(() => new PatrolModel().RequestPatrolAssignment(3001, false)));
            // Waits until the queued request has been tried at least once, that is, refused.
            await TestApp.WaitFor(async () => (await new BaseOutboxDataModel().Peek())?.TotalAttempts > 0);
            Store.RefuseCallsUntil = DateTime.MinValue;
            OutboxBackgroundModel oOutbox = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
            // Stopping and restarting the outbox model comes after the refusal is lifted, so the
            // queued request can now be sent.
            oOutbox.PleaseStop();
            oOutbox.Start();
            // The patrol is assigned on the server and the push that reports it acknowledged by
            // the app.
            await TestApp.WaitFor(async () => Read(o => o.Sessions[lSessionID].AssignedPatrolJobIDs.Count > 0 && o.Sessions[lSessionID].AcknowledgedPushIDs.Count > 0));
            // Single also asserts that exactly one patrol was assigned.
            long lPatrolJobID = Read(o => o.Sessions[lSessionID].AssignedPatrolJobIDs.Single());
            // The app has stored the patrol locally, so the push was processed.
            await TestApp.WaitFor(async () => await new PatrolModel().GetPatrol(lPatrolJobID) != null);
            return (lPatrolJobID, Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.First()));
        }
        #endregion

        [Fact]
        public async Task DuplicatePushIsDroppedAndStillAcknowledged()
        {
            long lSessionID = await TestApp.Login();
            try
            {
                (long lPatrolJobID, string sMessageID) = await RequestPatrolByPush(lSessionID);

                int iAcks = Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Count);

                using HttpClient oClient = new HttpClient();     // the same message again
                // Posts the code, the job id and the message id of the first push again.
                Assert.True((await oClient.PostAsync(m_oServer.Url + $"/stub/push?session={lSessionID}&code=PPSJA&param={lPatrolJobID}&id={sMessageID}", null)).IsSuccessStatusCode);

                // A new acknowledgement shows the repeat arrived and was answered.
                await TestApp.WaitFor(async () => Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Count > iAcks));
                Assert.All(Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.ToArray()), o => Assert.Equal(sMessageID, o));
                // Still one fetch: the repeat was acknowledged but not processed again.
                Assert.Equal(1, PatrolFetches(lPatrolJobID));
            }
            finally
            {
                // Logs out even when an assert fails, so later tests start logged out.
                await new SessionModel().ExecuteLogout();
            }
        }

        [Fact]
        public async Task PushNotProcessedIsProcessedWhenSentAgain()
        {
            long lSessionID = await TestApp.Login();
            try
            {
                // Baseline so that only pings from this test are counted.
                int iPings = s_oAlerts.Pings;
                await s_oPush.StopMessageProcessorBackgroundTask();     // a PING is not processed (nor acknowledged) until the processor runs again

                using HttpClient oClient = new HttpClient();
                // The stub's JSON reply carries the id of the push it sent.
                string sMessageID = (string)JObject.Parse(await (await oClient.PostAsync(m_oServer.Url + $"/stub/push?session={lSessionID}", null)).Content.ReadAsStringAsync())["MessageID"];
                await Task.Delay(TimeSpan.FromSeconds(6));                 // sent, and sent again 3 s later
                // With the processor stopped, neither send was acknowledged.
                Assert.Empty(Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.ToArray()));

                await s_oPush.StartPush();
                // After the restart the same message id must be acknowledged and a ping alert
                // raised.
                await TestApp.WaitFor(async () => Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Contains(sMessageID)) && s_oAlerts.Pings > iPings);
            }
            finally
            {
                await new SessionModel().ExecuteLogout();
            }
        }
    }
}
