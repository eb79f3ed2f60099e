/*
 * Tests of the shared core against the app started by TestApp: a configuration value surviving a
 * database reset, priority queries on app events, the outbox with a scripted sender and a web
 * service call answered by a local HttpListener. xUnit builds a new instance for every test, so
 * TestApp.Start runs before each one. The outbox test registers its sender in the process-wide
 * TinyIoC container and resolves the outbox from it, which is one reason the class shares the
 * "App" collection with the other tests that use that container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.WebServices;
using Newtonsoft.Json;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Database.Common.AppEvents;
using QuameFen.Shared.Core.Models.Outbox;
using QuameFen.Shared.Core.WebServices.General.AppSessionService.Login;
using TinyIoC;
using Xunit;

namespace QuameFen.Tests
{
    [Collection("App")]
    public class CoreTests
    {
        public CoreTests() => TestApp.Start();

        [Fact]
        public async Task ConfigurationValueSurvivesReopeningTheDatabase()
        {
            Assert.True(await new ConfigurationDataModel().Set<long>("SessionID", 4711));

            // The value must come back after the database is reset, not just from memory.
            TestApp.Database.Reset();

            Assert.Equal(4711, await new ConfigurationDataModel().Get<long>("SessionID"));
            // A key never set must come back as null rather than as a default string.
            Assert.Null(await new ConfigurationDataModel().Get<string>("NeverWritten"));
        }

        [Fact]
        public async Task AppEventsAreFilteredByPriorityNewestFirstAndCounted()
        {
            AppEventDataModel oModel = new AppEventDataModel();
            // Events left by earlier tests are removed, so the count below is exactly the three
            // inserted here.
            await oModel.Destroy();
            // The events are inserted out of date order; the query must put "new" (1 minute ago)
            // before "old" (5 minutes ago).
            await oModel.InsertAppEvent(new AppEvent { Subject = "old", Priority = AppEventPriorityType.Critical, CreatedDate = DateTime.Now.AddMinutes(-5) });
            await oModel.InsertAppEvent(new AppEvent { Subject = "chatter", Priority = AppEventPriorityType.Verbose, CreatedDate = DateTime.Now });
            await oModel.InsertAppEvent(new AppEvent { Subject = "new", Priority = AppEventPriorityType.Informative, CreatedDate = DateTime.Now.AddMinutes(-1) });

            // Informative and the more urgent Critical are kept, while the Verbose "chatter" is
            // dropped, though it still counts toward the total of 3.
            List<AppEvent> oEvents = await oModel.QueryByPriority(AppEventPriorityType.Informative);

            Assert.Equal(new[] { "new", "old" }, oEvents.Select(o => o.Subject));
            Assert.Equal(3, await oModel.QueryCount<AppEvent>());
            Assert.Equal(0, await oModel.Truncate());
        }

        public class PingMessage
        {
            public string Text { get; set; }
        }

        /// <summary>
        /// Outbox sender whose result the test controls: Fail decides success, Sending is completed
        /// as soon as a send starts and Release holds the send until the test completes it.
        /// </summary>
        class RecordingSender : IOutboxSender
        {
            public bool Fail = true;
            public readonly List<string> Delivered = new List<string>();
            public TaskCompletionSource Sending, Release;

            public async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
            {
                Sending?.TrySetResult();
                await (Release?.Task ?? Task.CompletedTask);
                // Fail is read after Release, so the test may change it while a send is held.
                if (!Fail)
                {
                    Delivered.Add(JsonConvert.DeserializeObject<PingMessage>(oOutboxMessage.MessageJson).Text);
                }
                return !Fail;
            }
        }

        [Fact]
        public async Task OutboxKeepsMessagesUntilTheirSenderSucceedsAndDeliversInOrder()
        {
            RecordingSender oSender = new RecordingSender();
            // The sender is registered under the message type's full name; the outbox has to find
            // it that way, or the test never sees any delivery.
            TinyIoCContainer.Current.Register<IOutboxSender>(oSender, typeof(PingMessage).FullName);
            // OutboxBackgroundModel is not registered, so the container builds a new one through
            // its public constructor.
            OutboxBackgroundModel oOutbox = TinyIoCContainer.Current.Resolve<OutboxBackgroundModel>();
            oOutbox.Start();

            Assert.True(oOutbox.Add(new PingMessage { Text = "first" }, null));
            // Waiting until the only pending message has at least one attempt shows a failed send
            // keeps it queued.
            await TestApp.WaitFor(async () => await new BaseOutboxDataModel().QueryPendingCount() == 1 && (await new BaseOutboxDataModel().Peek()).TotalAttempts > 0);
            Assert.Empty(oSender.Delivered);

            oSender.Fail = false;
            Assert.True(oOutbox.Add(new PingMessage { Text = "second" }, null));
            // After the sender starts succeeding, the retried "first" and the new "second" must
            // both arrive, in the order they were added.
            await TestApp.WaitFor(async () => oSender.Delivered.Count == 2);

            Assert.Equal(new[] { "first", "second" }, oSender.Delivered);
            Assert.Equal(0, await oOutbox.GetPendingCount());

            (oSender.Sending, oSender.Release) = (new TaskCompletionSource(), new TaskCompletionSource());   // a logout and a login while a message is being sent
            Assert.True(oOutbox.Add(new PingMessage { Text = "third" }, null));
            // Stop and Start run only once the send of "third" has begun and is held.
            await oSender.Sending.Task;
            oOutbox.PleaseStop();
            oOutbox.Start();
            oSender.Release.SetResult();
            // "third" must still be delivered once released, and the restarted outbox must go on
            // to deliver "fourth".
            await TestApp.WaitFor(async () => oSender.Delivered.Count == 3);
            Assert.True(oOutbox.Add(new PingMessage { Text = "fourth" }, null));
            await TestApp.WaitFor(async () => oSender.Delivered.Count == 4);
            oOutbox.PleaseStop();
        }

        [Fact]
        public async Task ServicePostsTheWrappedRequestToTheConfiguredHostAndReturnsNullOnAnError()
        {
            // Binding port 0 makes the OS pick a free loopback port, which is then released for
            // HttpListener to take.
            TcpListener oPort = new TcpListener(IPAddress.Loopback, 0);
            oPort.Start();
            int iPort = ((IPEndPoint)oPort.LocalEndpoint).Port;
            oPort.Stop();
            using HttpListener oServer = new HttpListener();
            oServer.Prefixes.Add($"http://127.0.0.1:{iPort}/");
            oServer.Start();
            // The service reads its host from this variable; it is cleared at the end so later
            // tests don't call this listener.
            Environment.SetEnvironmentVariable(BaseService.SERVICE_HOST_SETTING, $"http://127.0.0.1:{iPort}");
            string sPath = null, sBody = null;

            async Task<LoginResponse> Call(int iStatus, string sReply)
            {
                LoginService oService = new LoginService { Request = new LoginRequest { Payload = new LoginRequestPayload { Username = "ranger" } } };
                // The call is started before the listener accepts, so GetContextAsync receives
                // this request and the reply below is the one ExecuteAsync gets.
                Task<LoginResponse> oCall = oService.ExecuteAsync<LoginResponse>();
                HttpListenerContext oContext = await oServer.GetContextAsync();
                sPath = oContext.Request.Url.AbsolutePath;
                sBody = new System.IO.StreamReader(oContext.Request.InputStream).ReadToEnd();
                oContext.Response.StatusCode = iStatus;
                byte[] oReply = System.Text.Encoding.UTF8.GetBytes(sReply);
                oContext.Response.OutputStream.Write(oReply);
                oContext.Response.Close();
                LoginResponse oResponse = await oCall;
                Assert.Equal(iStatus, (int)oService.TransactionMetaData.StatusCode);
                return oResponse;
            }

            // The reply is wrapped in "d", as ASP.NET web services send JSON, and the service must
            // unwrap it.
            LoginResponse oOk = await Call(200, "{\"d\":{\"SessionID\":\"12\",\"ErrorInfo\":{\"Number\":0,\"Description\":\"\"}}}");
            Assert.Equal("/pp/appsessionservice.asmx/login", sPath);
            // The request payload is sent inside a "req" object.
            Assert.Equal("ranger", (string)Newtonsoft.Json.Linq.JObject.Parse(sBody)["req"]["Username"]);
            Assert.Equal("12", oOk.Payload.SessionID);
            Assert.True(oOk.Payload.ErrorInfo.IsSuccess());

            // With status 500 the response is null, and Call still checks that the status code was
            // recorded.
            Assert.Null(await Call(500, "{\"Message\":\"There was an error processing the request.\"}"));
            Environment.SetEnvironmentVariable(BaseService.SERVICE_HOST_SETTING, null);
        }
    }
}
