using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BririDex.Shared.Core.Database.Outbox;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Threading;
using BririDex.Shared.Core.Utilities;
using TinyIoC;

namespace BririDex.Shared.Core.Models.Outbox
{
    /// <summary>
    /// A background task used to perform queueing and dequeuing of outbound message handlers.
    /// </summary>
    public class BaseOutboxTask : BaseBackgroundTask<BaseOutboxTask.NewOutboxMessage>
    {
        #region Definitions

        /// <summary>
        /// A new outbox message model containing data to enqueue.
        /// </summary>
        public class NewOutboxMessage
        {
			#region (Public) Properties

			/// <summary>
			/// Gets or sets the message object containing the supported object sent to the serverless function.
			/// </summary>
			public object Message { get; set; }

            /// <summary>
            /// Gets or sets the context object containing the supported object sent to the serverless function.
            /// </summary>
            public object Context { get; set; }

            /// <summary>
            /// Gets or sets the optional lookup token.
            /// </summary>
            public string LookupToken { get; set; }

            /// <summary>
            /// Gets or sets the optional lookup data.
            /// </summary>
            public object Lookup { get; set; }

            /// <summary>
            /// Gets or sets the message priority.
            /// </summary>
            public OutboxMessagePriority Priority { get; set; }
			#endregion

			#region (Public) Methods

			/// <summary>
			/// Helper method called to produce a string representation of the current object.
			/// </summary>
			/// <returns>A string containing a pretty-printed representation of the current object's properties.</returns>
			public override string ToString()
			{
				// Prints Message, Context and Lookup as whatever GetProperties makes of them. They
				// are not serialized until PerformTask enqueues them.
				return(StringUtilities.GetProperties(this));
			}
			#endregion

		}
        #endregion

		#region Protected Members

		/// <summary>
		/// The delay after the current message is sent before checking the queue for another message.
		/// </summary>
		protected const int OUTBOX_DELAY = 90 * 1000;

		/// <summary>
		/// The outbox data model.
		/// </summary>
		protected BaseOutboxDataModel m_oOutboxDataModel;
		#endregion


		#region Constructor

		/// <summary>
		/// Constructor called to create an instance of the CLASS.
		/// </summary>
		/// <param name="oDataModel">The outbox database derived model</param>
		public BaseOutboxTask(BaseOutboxDataModel oDataModel) : base("Outbox")
        {
			// A null data model is accepted. Every method then skips its database work, so Add
			// still succeeds through Tickle but nothing is ever stored or sent.
			Logger.Trace("[BaseOutboxTask:BaseOutboxTask]");
            m_oOutboxDataModel = oDataModel;
        }
        #endregion
        #region (Public) Methods

        /// <summary>
        /// Helper method called to start the background outbox task.
        /// </summary>
        /// <param name="bImmediateDelayExpiration">An optional boolean indicating whether to immediately exit the deferral delay (true) or not (false).</param>
        /// <returns>A boolean value indicating whether the task was successfully started (true) or not (false).</returns>
        public bool Start(bool bImmediateDelayExpiration = true)
        {
			// DelayInterval is reset to OUTBOX_DELAY (90 * 1000 = 90000) on every Start, replacing
			// any value set earlier.
			Logger.Trace("[BaseOutboxTask:Start]");
			// Set the outbox delay
			DelayInterval = OUTBOX_DELAY;
            // bImmediateDelayExpiration defaults to true here, so a plain Start() ends the first
            // deferral at once.
            return (base.Start(bImmediateDelayExpiration));
        }


		/// <summary>
		/// Helper method called to stop the background outbox task.
		/// </summary>
		/// <returns>A boolean value indicating whether the task was successfully stopped (true) or not (false).</returns>
		public bool PleaseStop()
		{
			Logger.Trace("[BaseOutboxTask:PleaseStop]");
			// Delegates directly to the base stop request.
			return (base.PleaseStop());
		}


        /// <summary>
        /// Helper method called to tickle the background deferral delay specifying a message model and one that does not contain
        /// context data and has a normal message priority.
        /// </summary>
        /// <param name="oMessage">A message model.</param>
        /// <param name="ePriority">The priority of the message that determines what messages are sent first.</param>
        /// <returns>A boolean value indicating whether the message was successfully queued for delivery (true) or not (false).</returns>
        public bool Add(object oMessage, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            // Resolves to the three-argument overload with a null context.
            return (Add(oMessage, null, ePriority));
        }


        /// <summary>
        /// Helper method called to tickle the background deferral delay specifying a message and context model and one that does not contain
        /// a lookup token and data and has a normal message priority.
        /// </summary>
        /// <param name="oMessage">A message model.</param>
        /// <param name="oContext">An optional context model.</param>
        /// <param name="ePriority">The priority of the message that determines what messages are sent first.</param>
        /// <returns>A boolean value indicating whether the message was successfully queued for delivery (true) or not (false).</returns>
        public bool Add(object oMessage, object oContext, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            // A null lookup token and null lookup data leave LookupToken and LookupJson unset for
            // this message.
            return (Add(oMessage, oContext, null, null, ePriority));
        }


        /// <summary>
        /// Helper method called to tickle the background deferral delay specifying a message and context model and one that does not contain
        /// a lookup token and data and has a normal message priority.
        /// </summary>
        /// <param name="oMessage">A message model.</param>
        /// <param name="oContext">An optional context model (pass null if unused).</param>
        /// <param name="sLookupToken">An optional lookup token (pass null if unused).</param>
        /// <param name="oLookup">Optional lookup data (pass null id unused).</param>
        /// <param name="ePriority">The priority of the message that determines what messages are sent first.</param>
        /// <returns>A boolean value indicating whether the message was successfully queued for delivery (true) or not (false).</returns>
        public bool Add(object oMessage, object oContext, string sLookupToken, object oLookup, OutboxMessagePriority ePriority = OutboxMessagePriority.Normal)
        {
            Logger.Trace("[BaseOutboxTask:Add]");
            // Only the parameter for the background task is built here. The database insert
            // happens later in PerformTask on the background thread, and the return value comes
            // from Tickle.
            var oNewMessage = new NewOutboxMessage()
            {
                Message = oMessage,
                Context = oContext,
                LookupToken = sLookupToken,
                Lookup = oLookup,
                Priority = ePriority
            };

            // Send the tickle request
            return (base.Tickle(oNewMessage));
        }


        /// <summary>
        /// A background thread handler called to send an outbox message to the component that is registered to handle messages of its type.
        /// </summary>
        /// <param name="oOutboxMessage">The outbox message to send.</param>
        /// <returns>True indicates that the message was sent; otherwise, the message failed and should be requeued or dropped by the background discipline.</returns>
        protected virtual async Task<bool> SendMessage(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxTask:SendMessage]");
            // A null message skips handler lookup and reports false.
            if (oOutboxMessage != null)
            {
                Logger.Trace("[BaseOutboxTask:SendMessage] oOutboxMessage=" + oOutboxMessage?.ToString());
                Logger.Trace("[BaseOutboxTask:SendMessage] oOutboxMessage.MessageType=" + oOutboxMessage.MessageTypeName);
                IOutboxSender oHandler = null;

                try
                {
                    // Handlers are registered by name under the stored type name. An unregistered
                    // name makes TinyIoC throw, which is caught below and leaves oHandler null.
                    oHandler = TinyIoCContainer.Current.Resolve<IOutboxSender>(oOutboxMessage.MessageTypeName);
                }
                catch (Exception oException)
                {
                    Logger.Trace("[BaseOutboxTask:SendMessage] EXCEPTION E=" + oException);
                }

                // If we found a handler...
                if (oHandler != null)
                {
                    // Attempt to send the message...
                    try
                    {
                        Logger.Trace("[BaseOutboxTask:SendMessage] Send message...");
                        // The handler receives a copy, so changes it makes do not reach the
                        // instance later passed to Dequeue or SendFailed.
                        bSuccess = await oHandler.SendMessage(new OutboxMessage(oOutboxMessage));
                        Logger.Trace("[BaseOutboxTask:SendMessage] Message sent...");
                    }
                    catch (Exception oException)
                    {
                        // A throwing handler counts as a failed send, and the message stays
                        // queued.
                        Logger.Trace("[BaseOutboxTask:SendMessage] EXCEPTION E=" + oException);
                    }
                }
                else
                {
                    Logger.Trace("[BaseOutboxTask:SendMessage] WARNING - NO HANDLER FOR MESSAGE TYPE " + oOutboxMessage.MessageTypeName);
                }
            }

            Logger.Trace("[BaseOutboxTask:SendMessage] bSuccess=" + bSuccess);
            return (bSuccess);
        }
        #endregion
        #region (Protected) Methods

        /// <summary>
        /// A background thread method called to send all pending messages.
        /// </summary>
        /// <returns>The number of messages sent.</returns>
        protected virtual async Task<int> SendMessages()
        {
            // Holds the message most recently returned by Peek, which the loop sends and then
            // dequeues or marks failed.
            OutboxMessage oOutboxMessage = null;
            int iNumSent = 0;

            // If we have a valid outbox database...
            if (m_oOutboxDataModel != null)
            {
                // The loop stops at the first failure, so one pass never retries the same head
                // message. A failed message is only marked through SendFailed and stays queued for
                // a later pass.
                bool bSent = true;

                // While there are messages to send...
                while ((bSent) && ((oOutboxMessage = await m_oOutboxDataModel.Peek()) != null))
                {
                    // Send the message...
                    Logger.Trace("[BaseOutboxTask:SendMessages] Send");
                    // Only a true result dequeues. False from a missing handler, an exception or
                    // the handler itself all count as failure.
                    bSent = await SendMessage(oOutboxMessage);
                    Logger.Trace("[BaseOutboxTask:SendMessages] bSent=" + bSent);

                    // If it sent from the current device...
                    if (bSent)
                    {
                        // Dequeue the message record
                        var bDequeue = await m_oOutboxDataModel.Dequeue(oOutboxMessage);
                        // iNumSent rises even when Dequeue reports false. A message not removed is
                        // then returned by a later Peek and can be sent again.
                        Logger.Trace("[BaseOutboxTask:SendMessages] bDequeue=" + bDequeue);
                        iNumSent++;
                    }
                    else
                    {
                        // Record a failed attempt, but leave it in the queue; another background attempt will come along and try again using a future strategy
                        var bSendFailed = await m_oOutboxDataModel.SendFailed(oOutboxMessage);
                        // The attempt is recorded through SendFailed and the loop ends, leaving
                        // that message queued.
                        Logger.Trace("[BaseOutboxTask:SendMessages] bSendFailed=" + bSendFailed);
                    }
                }
            }

            Logger.Trace("[BaseOutboxTask:SendMessages] iNumSent=" + iNumSent);
            return (iNumSent);
        }


        /// <summary>
        /// A background thread handler called to add any new messages into the queue.
        /// </summary>
        /// <param name="oNewMessage">The model containing the message to add.</param>
        /// <param name="bQueueEmpty">A boolean value indicating whether the queue is empty and was prior to the task trigger (true) or not (false).</param>
        /// <returns>A boolean result indicating whether the task was completed successfully (true) or not (false).</returns>
        protected override async Task<bool> PerformTask(NewOutboxMessage oNewMessage, bool bQueueEmpty)
        {
            bool bSuccess = false;

            Logger.Trace("[BaseOutboxTask:PerformTask] bQueueEmpty=" + bQueueEmpty);
            Logger.Trace("[BaseOutboxTask:PerformTask] Begin = = = = = = = = = = = = = = = = = = = = = = = = = =");
            try
            {
                Logger.Trace("[BaseOutboxTask:PerformTask] oParameter=" + StringUtilities.ForceString(oNewMessage));
                // If the database is valid...
                if (m_oOutboxDataModel != null)
                {
                    // If the caller specified a new message to add...
                    if (oNewMessage != null)
                    {
                        // Add it
                        Logger.Trace("[BaseOutboxTask:PerformTask] Inserting...");
                        // Enqueue takes Priority before LookupToken and Lookup, an order that
                        // differs from Add. Keep the arguments matched when editing. A null
                        // oNewMessage skips the insert, so such a call only drains the queue.
                        var bInserted = await m_oOutboxDataModel.Enqueue(oNewMessage.Message, oNewMessage.Context, oNewMessage.Priority, oNewMessage.LookupToken, oNewMessage.Lookup);
                        Logger.Trace("[BaseOutboxTask:PerformTask] ...Inserted.  bInserted=" + bInserted);
                    }

                    // If the queue is empty...
                    if (bQueueEmpty)
                    {
                        // Send the messages
                        var iNumSent = await SendMessages();
                        // Sending runs only when bQueueEmpty is true. Otherwise this call only
                        // inserts, and sending waits for a call where the queue is empty.
                        Logger.Trace("[BaseOutboxTask:PerformTask] iNumSent=" + iNumSent);
                    }
                    else
                    {
                        Logger.Trace("[BaseOutboxTask:PerformTask] SKIP SendMessages");
                    }
                }
            }
            catch (Exception oException)
            {
                // Errors from Enqueue or sending are traced and swallowed, so the background task
                // keeps running.
                Logger.Trace("[BaseOutboxTask:PerformTask] EXCEPTION E=" + oException);
            }
            Logger.Trace("[BaseOutboxTask:PerformTask] End = = = = = = = = = = = = = = = = = = = = = = = = = = =");
            Logger.Trace("[BaseOutboxTask:PerformTask] bSuccess=" + bSuccess);
            return (bSuccess);
        }
        #endregion
        #region (Public) Helper Methods

        /// <summary>
        /// A helper method called to get the number of outbox messages in the outbox DB that are pending delivery.
        /// </summary>
        /// <returns>An integer containing the number of messages pending delivery.</returns>
        public async Task<int> GetPendingCount()
        {
            // Zero is returned both for an empty outbox and for a null model or a failed query, so
            // callers cannot tell them apart.
            int iPendingCount = 0;

            if (m_oOutboxDataModel != null)
            {
                
                try
                {
                    iPendingCount = await m_oOutboxDataModel.QueryPendingCount();
                }
                catch (Exception)
                {
                }
            }

            Logger.Trace("[BaseOutboxTask:GetPendingCount] iPendingCount=" + iPendingCount);
            return (iPendingCount);
        }


        /// <summary>
        /// Helper method called to lookup outbox messages with a matching lookup token.
        /// </summary>
        /// <param name="sLookupToken">The lookup token to seek.</param>
        /// <typeparam name="T">The type of the deserialization to obtain messages with a matching token from.</typeparam>
        /// <returns>An asynchronous task returning the caller a list of outbox messages matching the specified lookup token.</returns>
        public async Task<List<T>> LookupByToken<T>(string sLookupToken)
        {
            // An empty list is returned when nothing matches or the query fails.
            List<T> oResult = new List<T>();

            if (m_oOutboxDataModel != null)
            {
                
                try
                {
                    var oQueryResult = await m_oOutboxDataModel.QueryByLookupToken(sLookupToken);

                    if (oQueryResult != null)
                    {
                        foreach (var oOutboxMessage in oQueryResult)
                        {
                            if (oOutboxMessage != null)
                            {
                                // T must match the type stored as Lookup. A null or mismatched
                                // LookupJson throws, and the catch ends the loop. With three
                                // matches and a failure on the second, only the first is returned.
                                oResult.Add(JsonConvert.DeserializeObject<T>(oOutboxMessage.LookupJson));
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
            }

            Logger.Trace("[BaseOutboxTask:LookupByToken] oResult.Count=" + oResult.Count);
            return (oResult);
        }
        #endregion

    }
}
