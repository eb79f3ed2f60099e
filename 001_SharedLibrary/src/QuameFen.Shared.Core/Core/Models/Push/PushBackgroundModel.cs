/*
 * Ties the push channel to the session. A login message starts a fresh SignalR connection and a
 * fresh message processor task, and a logout message tears both down. Incoming SignalR messages
 * reach MessageReceivedHandler. Patrol job assigned, unassigned and updated messages, and
 * violation updated messages, are parsed for a numeric ID and enqueued on a patrol or violation
 * model. Every other type is forwarded to the message processor task if one exists. The two
 * properties hold the current connection and task; they are replaced on start and set to null on
 * stop.
 */
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Messenger;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Communication.SignalR;
using QuameFen.Shared.Core.Communication.SignalR.Messages;
using QuameFen.Shared.Core.Messenger;
using QuameFen.Shared.Core.Models.Common;
using QuameFen.Shared.Core.Models.PrivateProperty.Patrols;
using QuameFen.Shared.Core.Models.PrivateProperty.Violations;

namespace QuameFen.Shared.Core.Models.Push
{
    public class PushBackgroundModel : RangerBackgroundModel
    {
        #region Public Properties

        /// <summary>
        /// Not null only between StartSignalR and StopSignalR; it holds the connection whose
        /// callback points at MessageReceivedHandler.
        /// </summary>
        protected RangerSignalRManager? RangerSignalRManager { get; set; }
        /// <summary>
        /// Null when push is stopped. The default branch of MessageReceivedHandler checks it before
        /// forwarding.
        /// </summary>
        protected MessageProcessorBackgroundTask? MessageProcessorBackgroundTask { get; set; }
        #endregion

        #region Constructors
        public PushBackgroundModel()
        {
            Logger.Trace("[PushBackgroundModel:PushBackgroundModel]");
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Registers one handler for each session event type, each picked out by the filter in its
        /// second lambda. The return value is always true.
        /// </summary>
        protected override bool SubscribeToMessengerEvents()
        {
            bool bSuccess = false;

            BaseMessage.Subscribe<SessionEventMessage>
            (
                async (m) =>
                {
                    Logger.Trace("[PushBackgroundModel:SubscribeToMessengerEvents] Session Login Received!");
                    await this.StartPush();
                },
                (m) => m.SessionEvent == SessionEvent.Login
            );

            BaseMessage.Subscribe<SessionEventMessage>
            (
                async (m) =>
                {
                    Logger.Trace("[PushBackgroundModel:SubscribeToMessengerEvents] Session Logout Received!");
                    await this.StopPush();
                },
                (m) => m.SessionEvent == SessionEvent.Logout
            );

            bSuccess = true;

            Logger.Trace("[PushBackgroundModel:SubscribeToMessengerEvents] bSuccess=" + bSuccess);
            return bSuccess;
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Returns the result of StartSignalR, which is always true; the processor task is started
        /// after the connection whatever happens.
        /// </summary>
        public async Task<bool> StartPush()
        {
            Logger.Trace("[PushBackgroundModel:StartPush]");

            bool bSuccess = await this.StartSignalR();
            await this.StartMessageProcessorBackgroundTask();
            return bSuccess;
        }

        protected async Task<bool> StartSignalR()
        {
            Logger.Trace("[PushBackgroundModel:StartSignalR]");

            // disconnect if we are still connected
            Logger.Trace("[PushBackgroundModel:StartSignalR] Disconnecting...");
            // Tearing down an existing connection first means a repeated login leaves only one
            // manager calling back into this model.
            await this.StopSignalR();
            Logger.Trace("[PushBackgroundModel:StartSignalR] Disconnected");

            // start signalr
            Logger.Trace("[PushBackgroundModel:StartSignalR] Connecting...");
            this.RangerSignalRManager = new RangerSignalRManager();
            // The callback is attached before Connect, so the manager already has a handler for
            // messages that arrive as soon as the connection opens.
            this.RangerSignalRManager.MessageReceivedCallback = MessageReceivedHandler;
            this.RangerSignalRManager.Connect();
            Logger.Trace("[PushBackgroundModel:StartSignalR] Connected");

            return true;
        }
        protected async Task<bool> StartMessageProcessorBackgroundTask()
        {
            Logger.Trace("[PushBackgroundModel:StartMessageProcessorBackgroundTask]");

            await this.StopMessageProcessorBackgroundTask();

            // start a background process to read message queue
            this.MessageProcessorBackgroundTask = new MessageProcessorBackgroundTask();
            this.MessageProcessorBackgroundTask.Start(true);

            return true;
        }
        public async Task<bool> StopPush()
        {
            Logger.Trace("[PushBackgroundModel:StopPush]");

            bool bSuccess = await this.StopSignalR();

            await this.StopMessageProcessorBackgroundTask();

            return bSuccess;
        }

        protected async Task<bool> StopSignalR()
        {
            Logger.Trace("[PushBackgroundModel:StartSignalR]");

            // disconnect if we are still connected
            if (this.RangerSignalRManager != null)
            {
                Logger.Trace("[PushBackgroundModel:StopSignalR] Stop Now");

                // The callback is detached before Disconnect, and the reference is then dropped so
                // the next StartSignalR builds a new manager.
                this.RangerSignalRManager.MessageReceivedCallback = null;
                this.RangerSignalRManager.Disconnect();
                this.RangerSignalRManager = null;
            }

            return true;
        }

        public async Task<bool> StopMessageProcessorBackgroundTask()
        {
            Logger.Trace("[PushBackgroundModel:StopMessageProcessorBackgroundTask]");

            // stop the background task if it is still running
            if (this.MessageProcessorBackgroundTask != null)
            {
                Logger.Trace("[PushBackgroundModel:StopMessageProcessorBackgroundTask] Stop Now");

                // Only asks the task to stop and then forgets it; nothing waits for it to finish.
                this.MessageProcessorBackgroundTask.PleaseStop();
                this.MessageProcessorBackgroundTask = null;
            }

            return true;
        }

        /// <summary>
        /// Returns false for a null message, for an ID that does not parse, and for a forwarded
        /// message when no processor task exists. Otherwise it returns the enqueue result, or true
        /// after forwarding.
        /// </summary>
        public async Task<bool> MessageReceivedHandler(SignalRMessage? oMessage)
        {
            bool bSuccess = false;

            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler]");

            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] oMessage=" + StringUtilities.GetProperties(oMessage));

            if (oMessage != null)
            {
                switch (oMessage.MessageType)
                {

                    case SignalRMessageType.PrivatePropertySpotterJobAssigned:
                        Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] Spotter Job Assigned");
                        // For example, a first parameter of "42" yields 42 and enqueues patrol job
                        // 42. A value such as "abc", or null, fails TryParse and leaves the result
                        // false.
                        if (long.TryParse(oMessage.MessageParameters[0], out var lPatrolJobIDA))
                        {
                            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] lPatrolJobID=" + lPatrolJobIDA);
                            PatrolModel oPatrolModel = new PatrolModel();
                            bSuccess = await oPatrolModel.EnqueuePatrolAssigned(lPatrolJobIDA);
                        }
                        break;
                    case SignalRMessageType.PrivatePropertySpotterJobUnassigned:
                        Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] Spotter Job Unassigned");
                        if (long.TryParse(oMessage.MessageParameters[0], out var lPatrolJobIDU))
                        {
                            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] lPatrolJobID=" + lPatrolJobIDU);
                            PatrolModel oPatrolModel = new PatrolModel();
                            bSuccess = await oPatrolModel.EnqueuePatrolUnassigned(lPatrolJobIDU);
                        }
                        break;
                    case SignalRMessageType.PrivatePropertySpotterJobUpdated:
                        Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] Spotter Job Updated");
                        if (long.TryParse(oMessage.MessageParameters[0], out var lPatrolJobIDUP))
                        {
                            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] lPatrolJobID=" + lPatrolJobIDUP);
                            PatrolModel oPatrolModel = new PatrolModel();
                            bSuccess = await oPatrolModel.EnqueuePatrolUpdated(lPatrolJobIDUP);
                        }
                        break;
                    case SignalRMessageType.PrivatePropertyViolationUpdated:
                        Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] Violation Updated");
                        if (long.TryParse(oMessage.MessageParameters[0], out var lViolationIDVU))
                        {
                            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] lViolationID=" + lViolationIDVU);
                            ViolationModel oViolationModel = new ViolationModel();
                            bSuccess = await oViolationModel.EnqueueViolationUpdated(lViolationIDVU);
                        }
                        break;
                    // Types without their own case go to the background task while push is
                    // running. After StopPush, with the task null, they are dropped and false is
                    // returned.
                    default:
                        Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] DEFAULT handler");
                        if (this.MessageProcessorBackgroundTask != null)
                        {
                            this.MessageProcessorBackgroundTask.ProcessMessage(oMessage);
                            bSuccess = true;
                        }
                        break;
                }
            }

            Logger.Trace("[PushBackgroundModel:MessageReceivedHandler] bSuccess=" + bSuccess);

            return bSuccess;
        }
        #endregion
    }
}
