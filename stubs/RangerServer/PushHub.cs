// Stand-in for the Ranger SignalR 2 push hub ("privatePropertyHub"), in the wire protocol of the Microsoft.AspNet.SignalR.Client 2.4.2
// client, over long polling only. Served at /signalr/signalr/ (the app's host constant "https://.../signalr/" plus the "signalr" the
// client appends), every call with ?transport=...&connectionToken=...:
//   GET  negotiate                 -> {"ConnectionToken", "ConnectionId", "TryWebSockets": false, "ProtocolVersion": <the client's>, ...}
//   GET  connect?transport=webSockets|serverSentEvents -> 404, and the client falls back to long polling
//   POST connect?transport=longPolling -> {"C": .., "S": 1, "M": []}        GET start -> {"Response": "started"}
//   POST poll, reconnect            -> held up to 5 s until a message is due: {"C": .., "M": [{"H": hub, "M": "broadcastMessage", "A": ["server", "<id>^<CODE>^<param>"]}]}
//   POST send (form data={"I","H","M","A"}) -> hub methods joinGroup, joinCompany, joinTwoGroups, ackByID; reply {"I": id}
//   POST abort                      GET ping -> {"Response": "pong"}
// Pushes to the group AS<SessionID>: PPSJA <patrolJobId> when saveFromSession assigns a patrol to the session; PPSJU <patrolJobId> when
// another session takes the session's patrol away (saveStatus UNASSIGNED, or ASSIGNED to itself), PPJOBU <patrolJobId> when another session
// saves another status of it; PPVIOU <violationId> to the company's open sessions when a violation is saved (the creator's too: it learns the
// new id so), and to the company's other open sessions when a violation changes (saveStatus, update, handleTowJobStatus). And on request, a
// PING or any message to a session (code defaults to PING; id to the next message id):
//   curl -X POST 'http://127.0.0.1:5080/stub/push?session=5001'                          -> {"MessageID": "101", "Text": "101^PING"}
//   curl -X POST 'http://127.0.0.1:5080/stub/push?session=5001&code=PPJOBU&param=80001'
// Message ids are unique and increasing. A message stays queued for its group until a member acknowledges it with ackByID (recorded in the
// session's AcknowledgedPushIDs); until then it is sent again on a member's next poll, at most every 3 s.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RangerServer
{
    public class PushHub
    {
        #region Constants

        public const string BASE_PATH = "/signalr/signalr";
        public const string CLIENT_METHOD = "broadcastMessage";    // one of the client methods RangerSignalRManager listens to
        private static readonly TimeSpan POLL_TIMEOUT = TimeSpan.FromSeconds(5), RESEND_AFTER = TimeSpan.FromSeconds(3);
        #endregion

        #region Data

        private class PushMessage
        {
            public long ID;
            public string Group, Text;
            public Dictionary<string, DateTime> SentTo = new Dictionary<string, DateTime>();   // connection id -> last sent
        }

        private readonly RangerStore m_oStore;
        private readonly Dictionary<string, HashSet<string>> m_oConnections = new Dictionary<string, HashSet<string>>();   // connection id -> its groups
        private readonly List<PushMessage> m_oQueue = new List<PushMessage>();                                             // not yet acknowledged
        private long m_lNextMessageID = 101;
        #endregion

        #region Constructor

        public PushHub(RangerStore oStore)
        {
            m_oStore = oStore;
            oStore.PatrolJobAssigned += (oSession, lPatrolJobID) => Push(oSession.SessionID, "PPSJA", lPatrolJobID.ToString());
            oStore.PatrolJobChanged += (oBy, oJob, lWasAssignedTo) =>
            {
                if (lWasAssignedTo != 0 && lWasAssignedTo != oBy.SessionID)
                    Push(lWasAssignedTo, oJob.Long("assignedSessionID") == lWasAssignedTo ? "PPJOBU" : "PPSJU", oJob.Str("id"));
            };
            oStore.ViolationChanged += (oBy, oViolation) =>
            {
                foreach (Session oSession in oStore.Sessions.Values.Where(o => o.IsOpen && o.CompanyID == oViolation.Long("companyID") && o != oBy))
                    Push(oSession.SessionID, "PPVIOU", oViolation.Str("violationID"));
            };
        }

        /// <summary>Serves the hub and the push request on the app.</summary>
        public static PushHub Map(WebApplication oApp, RangerStore oStore)
        {
            PushHub oHub = new PushHub(oStore);
            oApp.MapMethods(BASE_PATH + "/{sVerb}", new[] { "GET", "POST" }, (HttpContext oContext, string sVerb) => oHub.Serve(oContext, sVerb, oApp.Lifetime.ApplicationStopping));
            oApp.MapPost("/stub/push", (HttpContext oContext) => oHub.PushRequest(oContext.Request.Query));
            return oHub;
        }
        #endregion

        #region Pushing

        /// <summary>Queues "<id>^<code>[^<param>]" for the session's group; an id of 0 takes the next one.</summary>
        public string Push(long lSessionID, string sCode, string sParam = null, long lMessageID = 0)
        {
            lock (m_oQueue)
            {
                PushMessage oMessage = new PushMessage { ID = lMessageID > 0 ? lMessageID : m_lNextMessageID++, Group = "AS" + lSessionID };
                oMessage.Text = oMessage.ID + "^" + sCode + (string.IsNullOrEmpty(sParam) ? "" : "^" + sParam);
                m_oQueue.Add(oMessage);
                return oMessage.Text;
            }
        }

        private IResult PushRequest(IQueryCollection oQuery)
        {
            long lSessionID = long.TryParse(oQuery["session"], out long lValue) ? lValue : 0;
            lock (m_oStore)
                if (!m_oStore.Sessions.ContainsKey(lSessionID))
                    return Results.NotFound("Unknown session " + oQuery["session"]);
            string sText = Push(lSessionID, string.IsNullOrEmpty(oQuery["code"]) ? "PING" : oQuery["code"].ToString().ToUpperInvariant(), oQuery["param"],
                long.TryParse(oQuery["id"], out long lID) ? lID : 0);
            return Json(new { MessageID = sText.Split('^')[0], Text = sText });
        }
        #endregion

        #region Protocol

        private async Task<IResult> Serve(HttpContext oContext, string sVerb, CancellationToken oStopping)
        {
            IQueryCollection oQuery = oContext.Request.Query;
            string sConnectionID = oQuery["connectionToken"], sTransport = oQuery["transport"];
            switch (sVerb.ToLowerInvariant())
            {
                case "negotiate":
                    sConnectionID = Guid.NewGuid().ToString();
                    lock (m_oQueue)
                        m_oConnections[sConnectionID] = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    return Json(new
                    {
                        Url = BASE_PATH, ConnectionToken = sConnectionID, ConnectionId = sConnectionID, KeepAliveTimeout = 20.0, DisconnectTimeout = 30.0, ConnectionTimeout = 110.0,
                        TryWebSockets = false, ProtocolVersion = oQuery["clientProtocol"].FirstOrDefault() ?? "2.1", TransportConnectTimeout = 5.0, LongPollDelay = 0.0
                    });
                case "connect" when sTransport != "longPolling":
                    return Results.NotFound();
                case "connect":
                    Connection(sConnectionID);
                    return Json(new { C = Cursor(), S = 1, M = new object[0] });
                case "start":
                    return Json(new { Response = "started" });
                case "ping":
                    return Json(new { Response = "pong" });
                case "poll":
                case "reconnect":
                    using (CancellationTokenSource oCancel = CancellationTokenSource.CreateLinkedTokenSource(oContext.RequestAborted, oStopping))
                        return await Poll(sConnectionID, oQuery["connectionData"], oCancel.Token);
                case "send":
                    string sBody = await new StreamReader(oContext.Request.Body).ReadToEndAsync();      // data=<invocation>, sent without a Content-Type
                    JObject oInvocation = JObject.Parse(QueryHelpers.ParseQuery(sBody)["data"].ToString());
                    string sError = Invoke(sConnectionID, (string)oInvocation["M"], oInvocation["A"]?.Select(o => (string)o).ToArray() ?? new string[0]);
                    return Json(sError == null ? new JObject { ["I"] = oInvocation["I"] } : new JObject { ["I"] = oInvocation["I"], ["E"] = sError });
                case "abort":
                    lock (m_oQueue)
                        m_oConnections.Remove(sConnectionID ?? "");
                    return Results.Ok();
            }
            return Results.NotFound();
        }

        /// <summary>Holds the poll until a message of the connection's groups is due (new, or sent to it more than 3 s ago), or 5 s pass.</summary>
        private async Task<IResult> Poll(string sConnectionID, string sConnectionData, CancellationToken oCancel)
        {
            string sHub = JArray.Parse(string.IsNullOrEmpty(sConnectionData) ? "[{\"Name\":\"privatePropertyHub\"}]" : sConnectionData).First?["Name"]?.ToString() ?? "privatePropertyHub";
            DateTime dUntil = DateTime.UtcNow + POLL_TIMEOUT;
            List<PushMessage> oDue = new List<PushMessage>();
            sConnectionID = sConnectionID ?? "";
            lock (m_oQueue)
                Connection(sConnectionID);
            while (!oCancel.IsCancellationRequested)
            {
                lock (m_oQueue)
                {
                    if (!m_oConnections.TryGetValue(sConnectionID, out HashSet<string> oGroups))
                        break;      // aborted
                    DateTime dNow = DateTime.UtcNow;
                    oDue = m_oQueue.Where(o => oGroups.Contains(o.Group) && (!o.SentTo.TryGetValue(sConnectionID, out DateTime dSent) || dNow - dSent >= RESEND_AFTER)).ToList();
                    oDue.ForEach(o => o.SentTo[sConnectionID] = dNow);
                    if (oDue.Count > 0 || dNow >= dUntil)
                        break;
                }
                try { await Task.Delay(100, oCancel); } catch (OperationCanceledException) { }
            }
            return Json(new { C = Cursor(), M = oDue.Select(o => new { H = sHub, M = CLIENT_METHOD, A = new[] { "server", o.Text } }) });
        }

        /// <summary>Runs a hub method; returns an error text, or null.</summary>
        private string Invoke(string sConnectionID, string sMethod, string[] oArgs)
        {
            List<long> oSessions = new List<long>();
            lock (m_oQueue)
            {
                HashSet<string> oGroups = Connection(sConnectionID);
                switch (sMethod?.ToLowerInvariant())
                {
                    case "joingroup":
                    case "joincompany":
                    case "jointwogroups":
                        oGroups.UnionWith(oArgs.Where(o => !string.IsNullOrEmpty(o)));
                        return null;
                    case "ackbyid":
                        string sID = oArgs.FirstOrDefault();
                        m_oQueue.RemoveAll(o => o.ID.ToString() == sID && oGroups.Contains(o.Group));
                        oSessions = oGroups.Where(o => o.StartsWith("AS")).Select(o => long.TryParse(o.Substring(2), out long l) ? l : 0).ToList();
                        break;
                    default:
                        return "'" + sMethod + "' method could not be resolved.";
                }
            }
            lock (m_oStore)
                foreach (long lSessionID in oSessions.Where(o => m_oStore.Sessions.ContainsKey(o)))
                    m_oStore.Sessions[lSessionID].AcknowledgedPushIDs.Add(oArgs.FirstOrDefault());
            return null;
        }

        /// <summary>The connection's groups (a connection the hub no longer knows, e.g. after a restart, is taken on again). Under the queue's lock.</summary>
        private HashSet<string> Connection(string sConnectionID)
        {
            sConnectionID = sConnectionID ?? "";
            if (!m_oConnections.TryGetValue(sConnectionID, out HashSet<string> oGroups))
                m_oConnections[sConnectionID] = oGroups = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            return oGroups;
        }

        private string Cursor()
        {
            lock (m_oQueue)
                return "d-" + (m_lNextMessageID - 1);
        }

        private static IResult Json(object oReply) => Results.Content(JsonConvert.SerializeObject(oReply), "application/json; charset=UTF-8");
        #endregion
    }
}
