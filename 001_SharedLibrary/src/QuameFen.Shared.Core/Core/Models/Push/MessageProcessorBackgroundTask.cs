/*
 * Runs SignalR messages through a background worker inherited from BaseBackgroundTask, configured
 * for a 30-second delay interval. Callers pass messages in through ProcessMessage, which hands
 * each one to the base class's Tickle, and Start and PleaseStop only trace before calling the base
 * versions. In PerformTask only Ping messages have an effect: they raise a normal-priority Ping
 * alert through an alert manager resolved from the TinyIoC container.
 */
using System;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Threading;
using BririDex.Shared.Core.UI.Alert;
using QuameFen.Shared.Core.Communication.SignalR.Messages;
using QuameFen.Shared.Core.UI.Alert;
using TinyIoC;

namespace QuameFen.Shared.Core.Models.Push
{
    public class MessageProcessorBackgroundTask : BaseBackgroundTask<SignalRMessage>
    {
        #region Constructors

        public MessageProcessorBackgroundTask() : base(nameof(MessageProcessorBackgroundTask))
        {
            Logger.Trace("[MessageProcessorBackgroundTask:MessageProcessorBackgroundTask]");

            // 30 seconds becomes 30000.0 milliseconds, which the cast truncates to the long 30000.
            DelayInterval    = (long)TimeSpan.FromSeconds(30).TotalMilliseconds;
            DelayParameter   = new SignalRMessage();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// These members hide, not override, the base methods, so a call through a
        /// BaseBackgroundTask reference skips the trace.
        /// </summary>
        public bool Start(bool bImmediateDelayExpiration = true)
        {
            Logger.Trace("[MessageProcessorBackgroundTask:Start]");
            return base.Start(bImmediateDelayExpiration);
        }

        public bool PleaseStop()
        {
            Logger.Trace("[MessageProcessorBackgroundTask:PleaseStop]");
            return base.PleaseStop();
        }


        public bool ProcessMessage(SignalRMessage oMessage)
        {
            Logger.Trace("[MessageProcessorBackgroundTask:ProcessMessage]");
            // Returns whatever Tickle reports.
            return Tickle(oMessage);
        }
        #endregion

        #region Protected methods

        /// <summary>
        /// Returns true for every input, including null and non-Ping messages; bQueueEmpty is only
        /// logged.
        /// </summary>
        protected override async Task<bool> PerformTask(SignalRMessage oParameter, bool bQueueEmpty)
        {
            Logger.Trace("[MessageProcessorBackgroundTask:PerformTask]");

            if (oParameter != null)
            {
                Logger.Trace("[MessageProcessorBackgroundTask:PerformTask] oParameter=" + oParameter.ToString());
                Logger.Trace("[MessageProcessorBackgroundTask:PerformTask] bQueueEmpty=" + bQueueEmpty.ToString());

                if (oParameter.MessageType == SignalRMessageType.Ping)
                {
                    Logger.Trace("[MessageProcessorBackgroundTask:PerformTask] Ping");

                    IAlertManager<RangerAlertType> oMgr = TinyIoCContainer.Current.Resolve<IAlertManager<RangerAlertType>>();
                    // If the resolved manager is null, the ping is dropped without an alert.
                    if (oMgr != null)
                    {
                        DateTime dtNow = DateTime.Now;
                        // The time is local and formatted with the current culture.
                        oMgr.Notify("SignalR Ping", "Received at " + dtNow.ToString(), RangerAlertType.Ping, AlertPriority.Normal, true);
                    }
                }
            }

            return true;
        }
        #endregion


    }
}
