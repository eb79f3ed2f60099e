/*
 * Turns incoming hub calls into handled, deduplicated and acknowledged messages. Three hub methods
 * pass their raw string to ProcessIncomingMessage, which parses it into a SignalRMessage and
 * checks its ID against the persisted history kept by RangerSignalRDuplicateFilter. New messages
 * go to MessageReceivedCallback, and processed messages are confirmed to the host through
 * InvokeAcknowledgement. When the connection reaches Connected, the client joins its session
 * group. Every call goes through m_oSignalRClient from the base class, so each method does
 * nothing, or returns false, while that client is null.
 */
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using BririDex.Shared.Core.Communication.SignalR;
using BririDex.Shared.Core.Utilities;
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.Communication.SignalR.Messages;
using TinyIoC;
using QuameFen.Shared.Core.Database;
using System.Threading;

namespace QuameFen.Shared.Core.Communication.SignalR
{
    public class RangerSignalRManager : SignalRManager
    {
        #region Constants...
        protected const string SIGNALR_HOST_URL = @"https://test.patrolhost.example/signalr/";
        /// <summary>
        /// Passed as the duplicate filter's whitelist, so a message carrying this ID is never
        /// recorded in, or matched against, the persisted history. It is also passed to
        /// IsAcknowledgementRequired.
        /// </summary>
        protected const string SIGNALR_SPECIAL_MESSAGE_ID = "0";
        #endregion

        #region Properties...
        /// <summary>
        /// Optional function hook to override the default message processing.
        /// </summary>
        public Func<SignalRMessage, Task<bool>> MessageReceivedCallback { get; set; }
        #endregion

        #region Constructor...
        public RangerSignalRManager() : base()
        {
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RangerSignalRManager)}]");

            // HostUrl and HostHubName are set here, so a connection made through the base class
            // uses this host and hub unless they are changed before connecting.
            HostUrl = SIGNALR_HOST_URL;
            HostHubName = @"privatePropertyHub";

            // Sends the SignalR client's trace output to standard output.
            TraceWriter = Console.Out;
        }
        #endregion

        #region Support Methods...
        /// <summary>
        /// Runs the whole receive path for one message: parse, duplicate check, hand-off to the
        /// callback, then either forget the ID or acknowledge it. A null string is ignored without
        /// an acknowledgement. If MessageReceivedCallback is null, a new message counts as
        /// unprocessed, so its ID is forgotten and no acknowledgement is sent.
        /// </summary>
        protected async Task ProcessIncomingMessage(string sMessage)
        {
            bool bMessageProcessed = false;
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(ProcessIncomingMessage)}]");

            if (sMessage != null)
            {
                Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(ProcessIncomingMessage)}] sMessage={StringUtilities.ForceString(sMessage)}");

                // All later decisions use this parsed object, including the ID for deduplication,
                // the type checked in InvokeAcknowledgement, and whether an acknowledgement is
                // required.
                SignalRMessage oMessage = new SignalRMessage(sMessage);

                // Filter out those messages we've already processed...
                List<string> oWhitelist = new List<string> { SIGNALR_SPECIAL_MESSAGE_ID };
                // A new filter per message is enough because the history is loaded from and saved
                // to the configuration store, not kept in the instance. Every call therefore sees
                // the IDs recorded by earlier calls, up to the filter's limit of 20.
                RangerSignalRDuplicateFilter oDuplicateFilter = new RangerSignalRDuplicateFilter(oWhitelist);

                // IsDuplicateMessageID also records a new ID in the stored history as a side
                // effect. A message that is not a duplicate is therefore already remembered before
                // the callback runs, which is why the unprocessed branch below must remove it
                // again.
                if (!await oDuplicateFilter.IsDuplicateMessageID(oMessage))
                {
                    if (MessageReceivedCallback != null)
                    {
                        // The callback's return value decides the outcome. True leads to an
                        // acknowledgement, and false makes the ID forgettable, so a later copy of
                        // the message is treated as new.
                        bMessageProcessed = await MessageReceivedCallback.Invoke(oMessage);

                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(ProcessIncomingMessage)}] bMessageProcessed=" + bMessageProcessed.ToString());
                    }

                    if (!bMessageProcessed)
                    {
                        await oDuplicateFilter.ForgetMessageID(oMessage);      // not processed: the host's resend must be processed, not dropped as a duplicate
                    }
                }
                else
                {
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(ProcessIncomingMessage)}] Duplicate. Ignore this message.");
                    bMessageProcessed = true;      // processed before: acknowledge it again, or the host resends it forever
                }

                // Acknowledge the message receipt...
                if (bMessageProcessed && oMessage.IsAcknowledgementRequired(oWhitelist))
                {
                    // The acknowledgement is sent both for a newly processed message and for a
                    // duplicate, as long as the parsed message says one is required.
                    await InvokeAcknowledgement(oMessage);
                }
                else
                {
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(ProcessIncomingMessage)}] DO NOT ACK MESSAGE <<<< <<<< <<<< <<<< bMessageProcessed=" + bMessageProcessed.ToString());
                }
            }
        }
        #endregion

        #region Overrides...
        /// <summary>
        /// Installs the hub callbacks through the client's ClientMethods delegate. The handlers are
        /// added when the base client invokes that delegate with its hub proxy, not when this
        /// method runs. With no client, nothing is registered, and only the completion trace is
        /// written.
        /// </summary>
        protected override void RegisterClientMethods()
        {
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}]");

            if (m_oSignalRClient != null)
            {
                m_oSignalRClient.ClientMethods = (oHubProxy) =>
                {
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}] Registering Now");

                    // The connection ID and user name are only logged; only the message text
                    // reaches processing.
                    oHubProxy.On<string, string, string>("sendPrivateMessage", async (sConnectionId, sUserName, sMessage) =>
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:sendPrivateMessage] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:sendPrivateMessage] sConnectionId={StringUtilities.ForceString(sConnectionId)}");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:sendPrivateMessage] sUserName={StringUtilities.ForceString(sUserName)}");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:sendPrivateMessage] sMessage={StringUtilities.ForceString(sMessage)}");

                        // Each handler awaits processing, so one message is fully handled
                        // (callback, forget or acknowledgement) before its handler finishes.
                        await ProcessIncomingMessage(sMessage);
                    });

                    oHubProxy.On<string, string>("messageReceived", async (sClientId, sMessage) =>
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:messageReceived] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:messageReceived] sClientId={StringUtilities.ForceString(sClientId)}");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:messageReceived] sMessage={StringUtilities.ForceString(sMessage)}");

                        await ProcessIncomingMessage(sMessage);
                    });

                    oHubProxy.On<string, string>("broadcastMessage", async (sClientId, sMessage) =>
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:broadcastMessage] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:broadcastMessage] sClientId={StringUtilities.ForceString(sClientId)}");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:broadcastMessage] sMessage={StringUtilities.ForceString(sMessage)}");

                        await ProcessIncomingMessage(sMessage);
                    });

                    // The connect and disconnect notifications are only logged and never reach
                    // ProcessIncomingMessage, so they are not deduplicated or acknowledged.
                    oHubProxy.On<string>("onConnected", async (sMessage) =>
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:onConnected] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:onConnected] sMessage={StringUtilities.ForceString(sMessage)}");
                    });

                    oHubProxy.On<string>("onUserDisconnected", async (sMessage) =>
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:onUserDisconnected] Received!!!! <<<<<<<<<<<<<");
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}:onUserDisconnected] sMessage={StringUtilities.ForceString(sMessage)}");
                    });
                };
            }

            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterClientMethods)}] Complete");
        }

        /// <summary>
        /// Subscribes to the client's connection-state and raw-message events. With no client, no
        /// handler is attached.
        /// </summary>
        protected override void RegisterEventHandlers()
        {
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterEventHandlers)}]");

            if (m_oSignalRClient != null)
            {
                m_oSignalRClient.StateChanged += (StateChange oStateChange) =>
                {
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterEventHandlers)}:{nameof(m_oSignalRClient.StateChanged)}] StateChange={oStateChange.OldState}->{oStateChange.NewState}");

                    // The check runs on every transition into Connected, so the session group is
                    // joined again after each reconnect as well as after the first connect.
                    if (oStateChange.NewState == ConnectionState.Connected)
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterEventHandlers)}:{nameof(m_oSignalRClient.StateChanged)}] InvokeJoinCompany");
                        // The join runs on a thread-pool thread because this event handler is
                        // synchronous. The returned bool is discarded, so a failed join appears
                        // only in the trace.
                        ThreadPool.QueueUserWorkItem(async (cb) =>
                        {
                            await InvokeJoinSession();
                            });
                    }
                };

                // Raw transport messages are only logged here. The work is done by the hub method
                // handlers registered in RegisterClientMethods.
                m_oSignalRClient.MessageReceived += (oMessage) =>
                {
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(RegisterEventHandlers)}:{nameof(m_oSignalRClient.MessageReceived)}] oMessage=" + StringUtilities.ForceString(oMessage, "NULL!!"));
                };
            }
        }
        #endregion

        #region Public Methods...
        /// <summary>
        /// Join 'this' App Session's Signal-R Group-ID.
        /// (The GroupID is discernible from the current Session-ID).
        /// </summary>
        public async Task<bool> InvokeJoinSession()
        {
            // Returns true once the join request has been passed to Send without throwing. It
            // returns false when the client is null or when any step throws, including a failed
            // SessionID lookup or a null configuration model.
            bool bSuccess = false;
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinSession)}]");

            try
            {
                if (m_oSignalRClient != null)
                {
                    // The group depends on whatever SessionID is stored when this runs, so a
                    // session change takes effect only on the next call.
                    long lSessionID = await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>(@"SessionID");
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinSession)}] lSessionID=" + lSessionID);

                    // The group name is the prefix AS followed by the text
                    // StringUtilities.ForceString gives for the session ID.
                    Send("joinGroup", $"AS{StringUtilities.ForceString(lSessionID)}");

                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinSession)}] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinSession)}] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Because the attribute sets error to true, any call to this method fails to compile. It
        /// remains callable only through reflection.
        /// </summary>
        [Obsolete(message: "InvokeJoinCompany is deprecated, please use InvokeJoinSession instead.", error: true)]
        public async Task<bool> InvokeJoinCompany()
        {
            bool bSuccess = false;
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinCompany)}]");

            try
            {
                if (m_oSignalRClient != null)
                {
                    long lCompanyID = await TinyIoCContainer.Current.Resolve<ConfigurationDataModel>().Get<long>(@"CompanyID");
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinCompany)}] lCompanyID=" + lCompanyID);

                    // The group name is the prefix CO followed by the text given for the stored
                    // CompanyID.
                    Send("joinCompany", $"CO{StringUtilities.ForceString(lCompanyID)}");

                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinCompany)}] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinCompany)}] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Like the method above, calling this fails to compile. It reads both IDs and sends the
        /// two group names in a single joinTwoGroups call.
        /// </summary>
        [Obsolete(message: "InvokeJoinTwoGroups is deprecated, please use InvokeJoinSession instead.", error: true)]
        public async Task<bool> InvokeJoinTwoGroups()
        {
            bool bSuccess = false;
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinTwoGroups)}]");

            try
            {
                if (m_oSignalRClient != null)
                {
                    ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                    long lCompanyID = await oConfigDB.Get<long>(@"CompanyID");
                    long lSessionID = await oConfigDB.Get<long>(@"SessionID");
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinTwoGroups)}] lCompanyID=" + lCompanyID);
                    Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinTwoGroups)}] lSessionID=" + lSessionID);

                    // Arguments follow the order company group first, then session group.
                    Send("joinTwoGroups", $"CO{StringUtilities.ForceString(lCompanyID)}", $"AS{StringUtilities.ForceString(lSessionID)}");

                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinTwoGroups)}] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeJoinTwoGroups)}] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Sends ackByID with the message's ID. The result is true whenever the client exists and
        /// nothing throws, including when oMessage is null or when the ack is skipped.
        /// </summary>
        public async Task<bool> InvokeAcknowledgement(SignalRMessage oMessage)
        {
            bool bSuccess = false;
            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeAcknowledgement)}]");

            try
            {
                if (m_oSignalRClient != null)
                {
                    if (oMessage != null)
                    {
                        Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeAcknowledgement)}] oMessage=" + (oMessage as Object)?.ToString());

                        // An incoming message of type Ack is never acknowledged back, so an ack is
                        // never answered with another ack.
                        if (oMessage.MessageType != SignalRMessageType.Ack)
                        {
                            Send("ackByID", oMessage.MessageID);
                        }
                        else
                        {
                            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeAcknowledgement)}] Skip ACK");
                        }
                    }

                    bSuccess = true;
                }
            }
            catch (Exception e)
            {
                Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeAcknowledgement)}] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace($"[{nameof(RangerSignalRManager)}:{nameof(InvokeAcknowledgement)}] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        #endregion
    }

    /// <summary>
    /// Event data that carries one parsed SignalRMessage.
    /// </summary>
    public class RangerSignalRMessageReceivedEventArgs : EventArgs
    {
        public SignalRMessage SignalRMessage { get; set; }

        public RangerSignalRMessageReceivedEventArgs() : base() { }
    }
}
