using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using SQLite;

namespace BririDex.Shared.Core.Database.Outbox
{
    /// <summary>
    /// The parent data model used to implement persistent storage and queue processing for one or more outbound message handlers.
    /// <para />
    /// The outbox data model provides a common store-and-forward notification mechanism that any device code can use to safely create context free, idempotent requests
    /// and can expect (though not guarantee) eventual delivery through a background mechanism.
    /// </summary>
    public class BaseOutboxDataModel : BaseDataModel
    {
        #region Constructor

        /// <summary>
        /// Constructor called to create an instance of the CLASS.
        /// </summary>
		public BaseOutboxDataModel()
        {
            Logger.Trace("[BaseOutboxDataModel:BaseOutboxDataModel]");
        }

        #endregion
        #region (Protected) Temporary Database Connection Helpers
        /// <summary>
        /// Helper method called to create any tables that may not already exist.
        /// </summary>
        /// <param name="oConn">An open database connection.</param>
        /// <returns>An asynchronous task encapsulating the asynchronous result from SQLite contaning status data for the specified database connection.</returns>
        protected override async Task<CreateTablesResult> CreateTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseOutboxDataModel:CreateTables]");
            return (await oConn.CreateTablesAsync(CreateFlags.None, typeof(OutboxMessage)));
        }


        /// <summary>
        /// Helper method called to drop all tables including any tables that may not already exist.
        /// </summary>
        /// <param name="oConn">An open database connection.</param>
        /// <returns>An asynchronous task encapsulating the number of tables that were dropped.</returns>
        protected override async Task<int> DropTables(SQLiteAsyncConnection oConn)
        {
            Logger.Trace("[BaseOutboxDataModel:DropTables]");
            return (await oConn.DropTableAsync<OutboxMessage>());
        }
        #endregion
        #region (Public) Outbox Methods
        /// <summary>
        /// Helper method called to queue a specified message model in the outbox containing targeting and payload data with a normal message priority.
        /// </summary>
        /// <param name="oMessage">The message model to queue.</param>
        /// <returns>An asynchronous task encapsulating a boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Enqueue(object oMessage)
        {
            // Shorthand for Normal priority with no context, lookup token or lookup data.
            return (await Enqueue(oMessage, null, OutboxMessagePriority.Normal, null, null));
        }


        /// <summary>
        /// Helper method called to queue a specified message model and optional context model in the outbox containing targeting and payload data with a normal message priority.
        /// </summary>
        /// <param name="oMessage">The message model to queue.</param>
        /// <param name="oContext">The optional message context model to queue.</param>
        /// <returns>An asynchronous task encapsulating a boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Enqueue(object oMessage, object oContext)
        {
            return (await Enqueue(oMessage, oContext, OutboxMessagePriority.Normal, null, null));
        }


        /// <summary>
        /// Helper method called to queue a specified message model and optional context model in the outbox containing targeting and payload data with a normal message priority.
        /// </summary>
        /// <param name="oMessage">The message model to queue.</param>
        /// <param name="oContext">The optional message context model to queue.</param>
        /// <param name="ePriority">The priority of the message that determines what messages are sent first.</param>
        /// <param name="sLookupToken">The optional lookup token.</param>
        /// <param name="oLookup">The optional lookup data.</param>
        /// <returns>An asynchronous task encapsulating a boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Enqueue(object oMessage, object oContext, OutboxMessagePriority ePriority, string sLookupToken, object oLookup)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:Enqueue] ePriority=" + ePriority);
            // A null message returns false without opening the database. Reading GetType() on it
            // below would throw.
            if (oMessage != null)
            {
				// Get an asynchronous database connection wrapper
				var oConn = GetConnection();

				// Initialize the database
				if (await Initialize(oConn))
                {
                    Logger.Trace("[BaseOutboxDataModel:Enqueue] Initialized");
                    Logger.Trace("[BaseOutboxDataModel:Enqueue] oMessage.GetType().FullName=" + oMessage.GetType().FullName);
                    iResult = await oConn.InsertAsync(new OutboxMessage()
                    {
                        Priority = ePriority,
                        CreatedDate = DateTime.Now,
                        LastAttemptedDate = DateTime.MinValue,
                        TotalAttempts = 0,
                        MessageTypeName = oMessage.GetType().FullName,
                        MessageJson = JsonConvert.SerializeObject(oMessage),
                        ContextJson = JsonConvert.SerializeObject(oContext),
                        LookupToken = sLookupToken,
                        LookupJson = JsonConvert.SerializeObject(oLookup),
                    });

                    bSuccess = (iResult == 1);
                }
            }

            Logger.Trace("[BaseOutboxDataModel:Enqueue] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        /// <summary>
        /// Helper method called to dequeue a specified outbox message from the queue.
        /// </summary>
        /// <param name="oOutboxMessage">The outbox message to dequeue.</param>
        /// <returns>An asynchronous task encapsulating a boolean indicating whether the operation was successful (true) or not (false).</returns>
        public virtual async Task<bool> Dequeue(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:Dequeue]");
			// Get an asynchronous database connection wrapper
			var oConn = GetConnection();

			// Initialize the database
			if (await Initialize(oConn))
            {
                Logger.Trace("[BaseOutboxDataModel:Dequeue] Initialized");
                // Deletion is by primary key. A message that was already removed deletes 0 rows
                // and returns false.
                iResult = await oConn.DeleteAsync(oOutboxMessage);
                bSuccess = (iResult == 1);
            }

            Logger.Trace("[BaseOutboxDataModel:Dequeue] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        /// <summary>
        /// Helper method called to record a failed attempt to send an outbox message to the queue.
        /// </summary>
        /// <param name="oOutboxMessage">The outbox message whose send attempt failed.</param>
        /// <returns>An asynchronous task encapsulating a boolean indicating whether the operation was successful (true) or not (false).</returns>
		public virtual async Task<bool> SendFailed(OutboxMessage oOutboxMessage)
        {
            bool bSuccess = false;
            int iResult = 0;

            Logger.Trace("[BaseOutboxDataModel:SendFailed]");
			// Get an asynchronous database connection wrapper
			var oConn = GetConnection();

			// Initialize the database
			if (await Initialize(oConn))
            {
                Logger.Trace("[BaseOutboxDataModel:SendFailed] Initialized");
                // The row is re-read by id, so the attempt count grows from the stored value
                // rather than from the caller's copy. If the caller's copy is stale, its
                // TotalAttempts is ignored.
                var oQueryResult = await QueryFirst<OutboxMessage>(f => f.OutboxMessageId == oOutboxMessage.OutboxMessageId, oConn);

                if (oQueryResult != null)
                {
                    oQueryResult.LastAttemptedDate = DateTime.Now;
                    // For example, a row at 2 attempts becomes 3. Nothing here caps or removes
                    // messages after repeated failures.
                    oQueryResult.TotalAttempts++;
                    Logger.Trace("[BaseOutboxDataModel:SendFailed] Updating oQueryResult=" + oQueryResult?.ToString());
                    iResult = await oConn.UpdateAsync(oQueryResult);
                    Logger.Trace("[BaseOutboxDataModel:SendFailed] iResult=" + iResult);
                    bSuccess = (iResult == 1);
                }
            }

            Logger.Trace("[BaseOutboxDataModel:SendFailed] bSuccess=" + bSuccess);
            return (bSuccess);
        }


        /// <summary>
        /// Helper method called to peek the next highest priority outbox message without removing it on from the queue.
        /// </summary>
        /// <returns>An asychronous task representing the task results and containing either the highest priority outbox message or null.</returns>
        public virtual async Task<OutboxMessage> Peek()
        {
            OutboxMessage oResult = null;

            Logger.Trace("[BaseOutboxDataModel:Peek]");
            // The smallest numeric Priority value comes out first. The enum's numeric order
            // therefore decides what is sent first.
            Expression<Func<OutboxMessage, int>> oPriorityOrder = (s) => (int)s.Priority;
            // Ties within a priority fall to the lowest OutboxMessageId.
            Expression<Func<OutboxMessage, int>> oIdOrder = (s) => s.OutboxMessageId;
            var aOrderBy = new List<Expression<Func<OutboxMessage, int>>>() { oPriorityOrder, oIdOrder };
            var aAscending = new List<bool>() { true, true };
            // Peek never removes the row. The caller must Dequeue after a successful send, or the
            // same message is returned again. Because the ordering ignores TotalAttempts and
            // LastAttemptedDate, a message recorded through SendFailed keeps its place at the
            // head.
            var oQueryResult = await QueryFirst<OutboxMessage, int>(null, aOrderBy, aAscending, null);

            if (oQueryResult != null)
            {
                Logger.Trace("[BaseOutboxDataModel:Peek] Found");
                oResult = oQueryResult;
            }

            Logger.Trace("[BaseOutboxDataModel:Peek] oResult=" + StringUtilities.ForceString(oResult));
            Logger.Trace("[BaseOutboxDataModel:Peek] Complete");
            return (oResult);
        }


        /// <summary>
        /// Helper method called to get a count of all outbox messages in the queue.
        /// </summary>
        /// <returns>An asynchronous task returning the number of items in the queue.</returns>
        public async Task<int> QueryPendingCount()
        {
            // -1 means the database could not be initialized. This keeps that case distinct from
            // an empty queue, which returns 0.
            int iResult = -1;

            Logger.Trace("[BaseOutboxDataModel:QueryPendingCount]");
			// Get an asynchronous database connection wrapper
			var oConn = GetConnection();

			// Initialize the database
			if (await Initialize(oConn))
            {
                // The literal table name must match the table created for OutboxMessage, or the
                // query fails.
                iResult = await oConn.ExecuteScalarAsync<int>("select count(*) from OutboxMessage");
            }

            Logger.Trace("[BaseOutboxDataModel:QueryPendingCount] iResult=" + iResult);
            return (iResult);
        }


        /// <summary>
        /// Helper method called to get a sorted listing of all outbox messages with a specified lookup token.
        /// <para />
        /// Results are sorted in ascending order by insert of creation date.
        /// </summary>
        /// <param name="sLookupToken">The outbox lookup token to seek.</param>
        /// <returns>An asynchronous task returning the caller a list of outbox messages matching the specified lookup token.</returns>
        public async Task<List<OutboxMessage>> QueryByLookupToken(string sLookupToken)
        {
            List<OutboxMessage> oResult = null;

            Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken]");
            // Ascending CreatedDate puts the oldest matching message first.
            var oQueryResult = await Query<OutboxMessage, DateTime>(f => f.LookupToken.Equals(sLookupToken), (s) => s.CreatedDate, true);

            if ((oQueryResult != null) && (oQueryResult.Count > 0))
            {
                Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken] oQueryResult.Count=" + oQueryResult.Count);
                oResult = oQueryResult;
            }
            else
            {
                // An empty list, never null, is returned when nothing matches, so callers can
                // iterate without a null check.
                oResult = new List<OutboxMessage>();
            }

            Logger.Trace("[BaseOutboxDataModel:QueryByLookupToken] Complete");
            return (oResult);
        }
        #endregion
    }
}
