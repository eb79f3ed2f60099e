using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

using Microsoft.AspNet.SignalR.Client;

namespace BririDex.Shared.Core.Communication.SignalR
{
    /// <summary>
    /// SignalRClient
    /// </summary>
    public class SignalRClient
    {
        /// <summary>
        /// The m p connection
        /// </summary>
        protected HubConnection                     m_oConnection;

        /// <summary>
        /// The m h proxy
        /// </summary>
        protected IHubProxy                         m_oHubProxy;

        /// <summary>
        /// The m please stop
        /// </summary>
        protected Boolean                           m_bPleaseStop;

        /// <summary>
        /// Gets or sets the host name of the c l.
        /// </summary>
        /// <value>
        /// The name of the c l host.
        /// </value>
        public String                               HostUrl { get; set; }

        /// <summary>
        /// Gets or sets the name of the host hub.
        /// </summary>
        /// <value>
        /// The name of the host hub.
        /// </value>
        public String                               HostHubName { get; set; }

        /// <summary>
        /// Gets or sets the trace writer.
        /// </summary>
        /// <value>
        /// The trace writer.
        /// </value>
        public TextWriter                           TraceWriter { get; set; }

        /// <summary>
        /// Gets or sets the client methods.
        /// </summary>
        /// <value>
        /// The m client methods.
        /// </value>
        public Action<IHubProxy>                    ClientMethods { get; set; }

        /// <summary>
        /// Occurs when [state changed].
        /// </summary>
        public event Action<StateChange>            StateChanged;

        /// <summary>
        /// Occurs when [message received].
        /// </summary>
        public event Action<String>                 MessageReceived;

        /// <summary>
        /// The m automatic reconnect
        /// </summary>
        protected Boolean                           m_bAutoReconnect = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="SignalRClient"/> class.
        /// </summary>
        public SignalRClient()
		{
            // Trace goes only to the console. TraceWriter affects only the connection's own
            // tracing.
            Trace("[SignalRClient:SignalRClient]");
		}

        /// <summary>
        /// Called when [state changed].
        /// </summary>
        /// <param name="oStateChange">The o state change.</param>
        protected void OnStateChanged(StateChange oStateChange)
        {
            // With no subscribers the event is not raised.
            if (StateChanged != null)
            {
                Trace("[SignalRClient:OnStateChanged]");
                StateChanged(oStateChange);
            }
        }

        /// <summary>
        /// Called when [message received].
        /// </summary>
        /// <param name="sMessage">The s message.</param>
        protected void OnMessageReceived(String sMessage)
        {
            if (MessageReceived != null)
            {
                Trace("[SignalRClient:OnMessageReceived]");
                MessageReceived(sMessage);
            }
        }

        /// <summary>
        /// Disconnects and disables automatic reconnects.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="Disconnect()"/> method.
        /// <code>
        /// client.Disconnect();
        /// </code>
        /// </example>
        public void Disconnect()
        {
            Disconnect(true);
        }

        /// <summary>
        /// Disconnects without disabling automatic reconnects.
        /// Automatic reconnects will resume and restart, if they are allowed.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="Reset"/> method.
        /// <code>
        /// void UponAppEnteringForeground()
        /// {
        ///     _client.Reset();
        /// }
        /// </code>
        /// </example>
        public void Reset()
        {
            Disconnect(false);
        }

        /// <summary>
        /// Disconnects.
        /// </summary>
        /// <param name="bDisableAutoReconnect">if set to <c>true</c> [b disable automatic reconnect].</param>
        protected void Disconnect(Boolean bDisableAutoReconnect)
        {
            // Reset and internal teardown pass false so later Closed handling can still reconnect.
            // Only the public Disconnect() turns that off.
            Trace("[SignalRClient:Disconnect] SignalR Disconnecting. bDisableAutoReconnect=" + bDisableAutoReconnect.ToString());

            // Automatically disable reconnects, unless told otherwise...
            if (bDisableAutoReconnect)
                m_bAutoReconnect = false;

            // If already successfully connected, attempt disconnection before reconnection...
            try
            {
                // Stop comes before Dispose. The field is cleared so Connect sees no live
                // connection and builds a fresh one.
                if (m_oConnection != null)
                {
                    m_oConnection.Stop();
                    m_oConnection.Dispose();
                    m_oConnection = null;
                }

                // The proxy belongs to the disposed connection and cannot be reused.
                if (m_oHubProxy != null)
                {
                    m_oHubProxy = null;
                }
            }
            catch (Exception)
            {
            }

            Trace("[SignalRClient:Disconnect] SignalR Disconnected");
        }

        /// <summary>
        /// Adds the connection event handlers.
        /// </summary>
        /// <param name="oConnection">The o connection.</param>
        protected void AddConnectionEventHandlers(HubConnection oConnection)
        {
            String sConnectionEventPrefix = ">>Con>> ";

            // Closed
            oConnection.Closed += async () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "CLOSED");

                // Waits 15000 ms (15 s) before reconnecting. m_bAutoReconnect is read only after
                // the wait, so a Disconnect() during the pause cancels the reconnect.
                Int32 iSleepInterval = 15000;
                Trace("[SignalRClient:AddConnectionEventHandlers] iSleepInterval=" + iSleepInterval.ToString() + "   Sleeping...");
                await Task.Delay(iSleepInterval);
                Trace("[SignalRClient:AddConnectionEventHandlers] ...Awake!");

                // Reconnect!
                AutoReconnect();
            };

            // ConnectionSlow
            oConnection.ConnectionSlow += () =>
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "ConnectionSlow");

                // Tears the slow connection down but leaves m_bAutoReconnect set, so the Closed
                // handler's AutoReconnect can still proceed.
                Disconnect(false);
            };

            // Error
            oConnection.Error += (obj) =>
            {
                // Only the first 250 characters of the error text are kept, as in the other catch
                // blocks.
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "EXEPTION!!  E="
                    + obj.ToString().Substring(0, Math.Min(obj.ToString().Length, 250)));
            };

            // Received
            oConnection.Received += obj => 
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "RECEIVED  obj=" + obj.ToString());
                // The raw received string is passed unchanged to MessageReceived subscribers.
                OnMessageReceived(obj);
            };

            // Reconnected
            oConnection.Reconnected += () => 
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "Reconnected");
            };

            // Reconnecting
            oConnection.Reconnecting += () => 
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "Reconnecting");
            };

            // StateChanged
            oConnection.StateChanged += (obj) => 
            {
                Trace("[SignalRClient:AddConnectionEventHandlers] " + sConnectionEventPrefix + "STATE CHANGED  (" + obj.OldState.ToString() + ") -> (" + obj.NewState.ToString() + ")");
                OnStateChanged(obj);
            };
        }

        /// <summary>
        /// Initializes the connection.
        /// </summary>
        /// <param name="sUrl">The s URL.</param>
        /// <param name="sHub">The s hub.</param>
        /// <returns></returns>
        /// <example>
        /// This sample shows how to call the <see cref="InitializeConnection"/> method.
        /// <code>
        /// InitializeConnection(this.HostUrl, this.HostHubName);
        /// </code>
        /// </example>
        protected Boolean InitializeConnection(String sUrl, String sHub)
        {
            Boolean                                 bSuccess            = false;
            String                                  sError              = "";

            try
            {
                // A new connection is built on every initialize. Connect disposes the previous one
                // first.
                m_oConnection = new HubConnection(sUrl);
                if (TraceWriter != null)
                {
                    // Full connection tracing is enabled only when a TraceWriter is supplied.
                    m_oConnection.TraceLevel    = TraceLevels.All;
                    m_oConnection.TraceWriter   = TraceWriter;
                    Trace("[SignalRTest:InitializeConnection] ADVANCED TRACE ON!!!");
                }
                // The hub proxy must be created before the connection starts.
                m_oHubProxy = m_oConnection.CreateHubProxy(sHub);

                // Handlers are attached per connection, since each connect replaces the object.
                AddConnectionEventHandlers(m_oConnection);

                if (ClientMethods != null)
                {
                    // Client-side hub methods are registered here, before StartConnection, so they
                    // are in place when the connection starts.
                    ClientMethods(m_oHubProxy);
                }

                bSuccess = true;
            }
            catch (Exception exInitError)
            {
                sError = exInitError.ToString().Substring(0, Math.Min(exInitError.ToString().Length, 250));
            }

            if (sError.Length > 0)
            {
                Trace("[SignalRTest:InitializeConnection] SignalR Initialization Error (1) :" + sError);
            }
            else
            {
                Trace("[SignalRTest:InitializeConnection] "
                    + (bSuccess ? "Connection Initialized" : "Connection NOT Initialized"));
            }

            return bSuccess;
        }

        /// <summary>
        /// Pauses the thread.
        /// </summary>
        /// <param name="iSeconds">The i seconds.</param>
        protected void PauseThread(Int32 iSeconds)
        {
            if (iSeconds > 0)
            {
                Trace("[SignalRClient:PauseThread] Pause " + iSeconds.ToString() + " seconds");
                // Waits one second at a time so m_bPleaseStop can end the pause within about a
                // second. Example: 5 gives up to five 1-second waits. Zero or less returns at
                // once.
                for (Int32 iLoop = iSeconds; (iLoop > 0 && !m_bPleaseStop); iLoop--)
                {
                    // The event is never signalled, so each wait runs its full second.
                    using (var oWaiter = new ManualResetEvent(false)) oWaiter.WaitOne(TimeSpan.FromSeconds(1));
                }
            }
        }

        /// <summary>
        /// Starts the connection.
        /// </summary>
        /// <param name="iDelay">The i delay.</param>
        /// <returns></returns>
        protected Boolean StartConnection(Int32 iDelay)
        {
            Boolean                                 bSuccess            = false;

            // A delay is applied only when there is a connection to start.
            if (m_oConnection != null && m_oHubProxy != null && iDelay > 0)
            {
                PauseThread(iDelay);
            }

            if (m_oConnection != null && m_oHubProxy != null)
            {
                // Blocks the calling thread until Start completes. A failure surfaces through Wait
                // as an AggregateException, which Connect's catch handles.
                m_oConnection.Start().Wait();

                bSuccess = true;
            }

            Trace("[SignalRClient:AutoReconnect] "
                + (bSuccess ? "Connection Started" : "Connection NOT Started"));

            return bSuccess;
        }

        /// <summary>
        /// Reconnects under the condition that auto reconnect has been enabled.
        /// </summary>
        protected void AutoReconnect()
        {
            if (m_bAutoReconnect)
            {
                Trace("[SignalRClient:AutoReconnect] Automatic Reconnect");
                Connect();
            }
            else
            {
                Trace("[SignalRClient:AutoReconnect] Skip Automatic Reconnect");
            }
        }

        /// <summary>
        /// Connects to the telemetry server.
        /// </summary>
        /// <param name="sUrl">The s URL.</param>
        /// <param name="sHubName">Name of the s hub.</param>
        /// <example>
        /// This sample shows how to call the <see cref="Connect(System.String, System.String)"/> method.
        /// <code>
        /// client.Connect(sHostUrl, "HubTest");
        /// </code>
        /// </example>
        public void Connect(String sUrl, String sHubName)
        {
            this.HostUrl        = sUrl;
            this.HostHubName    = sHubName;

            Connect();
        }

        /// <summary>
        /// Connects to the telemetry server.
        /// </summary>
        /// <example>
        /// This sample shows how to call the <see cref="Connect()"/> method.
        /// <code>
        /// client.Connect();
        /// </code>
        /// </example>
        public void Connect()
        {
            Boolean                                 bConnected  = false;
            String                                  sError      = "";

            // Any state other than Disconnected returns early. The existing connection stays
            // untouched and m_bAutoReconnect is not changed.
            if (m_oConnection != null
                && m_oConnection.State != ConnectionState.Disconnected)
            {
                Trace("[SignalRClient:Connect]");
                Trace("[SignalRClient:Connect] SignalR Already Connecting/Connected");
                Trace("[SignalRClient:Connect] Try Disconnect");
                return;
            }

            // Re-enables automatic reconnects turned off by an earlier Disconnect().
            m_bAutoReconnect = true;
            Trace("[SignalRClient:Connect]");
            Trace("[SignalRClient:Connect] Connecting to '" + this.HostUrl + "' on hub '" + this.HostHubName);

            // Attempt disconnection before reconnection...
            Disconnect(false);

            Trace("[SignalRClient:Connect] SignalR Connecting");

		    try
            {
                if (InitializeConnection(this.HostUrl, this.HostHubName))
                {
                    // No pause before starting here. The delay path exists for other callers of
                    // StartConnection.
                    bConnected = StartConnection(0);
                }
            }
            catch (Exception exSignalRConnectError)
            {
				sError = exSignalRConnectError.ToString().Substring(0, Math.Min(exSignalRConnectError.ToString().Length, 250));
            }

            if (sError.Length > 0)
            {
                Trace("[SignalRClient:Send] SignalR Connect Error (1) :" + sError);
            }
            else
            {
                Trace("[SignalRClient:Send] " + (bConnected ? "SignalR Connected" : "SignalR failed to connect: " + sError));
            }
        }

        /// <summary>
        /// Sends the specified first parameter.
        /// </summary>
        /// <param name="sHostMethodName">Name of the s host method.</param>
        /// <param name="args">The arguments.</param>
        /// <returns></returns>
        /// <example>
        /// This sample shows how to call the <see cref="Send(System.String, System.Object[])"/> method.
        /// <code>
        /// client.Send("Send", ".NET Client Testing Message");
        /// </code>
        /// </example>
        public Boolean Send(String sHostMethodName, params Object[] args)
        {
            Boolean                                 bSuccess    = false;
            String                                  sError      = null;

			Trace ("[SignalRClient:Send]");
			Trace ("[SignalRClient:Send] sHostMethodName=" + (sHostMethodName != null ? sHostMethodName : "NULL"));

            try
            {
                // Without a proxy (never connected, or after Disconnect) or without a method name,
                // nothing is sent. The call returns false and logs "Unknown Error".
                if (m_oHubProxy != null
                    && sHostMethodName != null)
                {
                    // Blocks until the hub invocation completes. Any failure is caught and
                    // reported as false.
                    m_oHubProxy.Invoke(sHostMethodName
                        , args).Wait();
                    bSuccess = true;
                }
            }
            catch (Exception exSignalRSendError)
            {
				sError = exSignalRSendError.ToString().Substring(0, Math.Min(exSignalRSendError.ToString().Length, 250));
            }

            if (sError != null
                && sError.Length > 0)
            {
                Trace("[SignalRClient:Send] SignalR Send Error: " + sError);
            }
            else if (!bSuccess)
            {
                Trace("[SignalRClient:Send] SignalR Send Unknown Error");
            }
            else
            {
                Trace("[SignalRClient:Send] Sent!");
            }

            return bSuccess;
        }

        /// <summary>
        /// Traces the specified s message.
        /// </summary>
        /// <param name="sMessage">The s message.</param>
        public void Trace(String sMessage)
        {
            Console.WriteLine(sMessage);
        }
    }
}
