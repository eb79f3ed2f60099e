extern alias RangerServerApp;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.UI.Alert;
using Newtonsoft.Json.Linq;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations.OutboxMessages;
using QuameFen.Shared.Core.Models.Push;
using QuameFen.Shared.Core.Models.Session;
using QuameFen.Shared.Core.Models.Session.Credentials;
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
        private static readonly RecordingAlertManager s_oAlerts = new RecordingAlertManager();

        /// <summary>What the app registers at start: the alert manager, the outbox (a singleton started on login), its senders, and push (started on login).</summary>
        private static readonly PushBackgroundModel s_oPush = Register();

        private static PushBackgroundModel Register()
        {
            TinyIoCContainer.Current.Register<IAlertManager<RangerAlertType>>(s_oAlerts);
            TinyIoCContainer.Current.Register(new OutboxBackgroundModel());
            foreach (Type oType in new[] { typeof(PatrolAssignmentRequestOutboxMessage), typeof(PatrolAssignedOutboxMessage), typeof(PatrolUpdatedOutboxMessage),
                typeof(PatrolUnassignedOutboxMessage), typeof(PatrolStatusUpdateOutboxMessage) })
                TinyIoCContainer.Current.Register<IOutboxSender>(new PatrolModel(), oType.FullName);
            TinyIoCContainer.Current.Register<IOutboxSender>(new ViolationModel(), typeof(ViolationUpdatedOutboxMessage).FullName);
            return new PushBackgroundModel();
        }

        public PushTests(RangerServerFixture oServer)
        {
            TestApp.Start();
            oServer.Use();
            m_oServer = oServer;
            _ = s_oPush;
        }

        #region Helpers

        private class RecordingAlertManager : IAlertManager<RangerAlertType>
        {
            public readonly List<(string Title, RangerAlertType Type)> Alerts = new List<(string, RangerAlertType)>();
            public bool Refresh() => true;
            public bool Notify(string sTitle, string sMessage, RangerAlertType eType, AlertPriority ePriority) => Notify(sTitle, sMessage, eType, ePriority, true);
            public bool Notify(string sTitle, string sMessage, RangerAlertType eType, AlertPriority ePriority, bool bAudible)
            {
                lock (Alerts)
                    Alerts.Add((sTitle, eType));
                return true;
            }
        }

        private RangerStore Store => m_oServer.Store;

        /// <summary>Logs in as the user; the login message starts the outbox and push.</summary>
        private static async Task WaitFor(Func<Task<bool>> fDone, int iSeconds = 20)
        {
            for (int i = 0; i < iSeconds * 10 && !await fDone(); i++)
                await Task.Delay(100);
            Assert.True(await fDone());
        }

        private T Read<T>(Func<RangerStore, T> fRead)
        {
            lock (Store)
                return fRead(Store);
        }

        private int PatrolFetches(long lPatrolJobID) => Read(o => o.Calls.Count(c => c.Method == "getByID" && (long)c.Payload["ID"] == lPatrolJobID));

        /// <summary>Requests a patrol for lot 3001 and waits until the push has brought it into the app and was acknowledged; returns the job and the push's id.</summary>
        private async Task<(long PatrolJobID, string MessageID)> RequestPatrolByPush(long lSessionID)
        {
            Assert.True(await TestApp.Queued(() => new PatrolModel().RequestPatrolAssignment(3001, false)));
            await WaitFor(async () => Read(o => o.Sessions[lSessionID].AssignedPatrolJobIDs.Count > 0 && o.Sessions[lSessionID].AcknowledgedPushIDs.Count > 0));
            long lPatrolJobID = Read(o => o.Sessions[lSessionID].AssignedPatrolJobIDs.Single());
            await WaitFor(async () => await new PatrolModel().GetPatrol(lPatrolJobID) != null);
            return (lPatrolJobID, Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.First()));
        }

        private async Task<JObject> StubPush(string sQuery)
        {
            using HttpClient oClient = new HttpClient();
            HttpResponseMessage oResponse = await oClient.PostAsync(m_oServer.Url + "/stub/push?" + sQuery, null);
            Assert.True(oResponse.IsSuccessStatusCode);
            return JObject.Parse(await oResponse.Content.ReadAsStringAsync());
        }
        #endregion

        [Fact]
        public async Task RequestedPatrolArrivesByPushAndIsAcknowledged()
        {
            long lSessionID = await TestApp.Login();
            try
            {
                (long lPatrolJobID, string sMessageID) = await RequestPatrolByPush(lSessionID);

                Patrol oPatrol = await new PatrolModel().GetPatrol(lPatrolJobID);
                Assert.Equal((3001L, "ASSIGNED"), (oPatrol.CompanyLotID, oPatrol.Status));
                Assert.True(long.Parse(sMessageID) > 100);
                Assert.Equal(1, PatrolFetches(lPatrolJobID));
            }
            finally
            {
                await new SessionModel().ExecuteLogout();
            }
        }

        [Fact]
        public async Task DuplicatePushIsDroppedAndStillAcknowledged()
        {
            long lSessionID = await TestApp.Login();
            try
            {
                (long lPatrolJobID, string sMessageID) = await RequestPatrolByPush(lSessionID);

                int iAcks = Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Count);

                await StubPush($"session={lSessionID}&code=PPSJA&param={lPatrolJobID}&id={sMessageID}");     // the same message again

                await WaitFor(async () => Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Count > iAcks));
                Assert.All(Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.ToArray()), o => Assert.Equal(sMessageID, o));
                Assert.Equal(1, PatrolFetches(lPatrolJobID));
            }
            finally
            {
                await new SessionModel().ExecuteLogout();
            }
        }

        [Fact]
        public async Task PingRaisesAnAlert()
        {
            long lSessionID = await TestApp.Login();
            try
            {
                JObject oPing = await StubPush($"session={lSessionID}");

                await WaitFor(async () => { lock (s_oAlerts.Alerts) return s_oAlerts.Alerts.Contains(("SignalR Ping", RangerAlertType.Ping)); });
                await WaitFor(async () => Read(o => o.Sessions[lSessionID].AcknowledgedPushIDs.Contains((string)oPing["MessageID"])));
                Assert.Equal((string)oPing["MessageID"] + "^PING", (string)oPing["Text"]);
            }
            finally
            {
                await new SessionModel().ExecuteLogout();
            }
        }
    }
}
