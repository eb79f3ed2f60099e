using System;
using BririDex.Shared.Core.Utilities;
using SQLite;

namespace BririDex.Shared.Core.Database.Outbox
{
    /// <summary>
    /// Represents a row in the OutboxMessage table.
    /// </summary>
    public class OutboxMessage : BaseTable
    {
        #region Constructors

        /// <summary>
        /// sqlite-net builds rows through a parameterless constructor when it reads the table, so
        /// this one must stay.
        /// </summary>
        public OutboxMessage()
        {
        }


        /// <summary>
        /// Constructor called to create a copy of another message.
        /// </summary>
        /// <param name="oMessage">An outbox message.</param>
        public OutboxMessage(OutboxMessage oMessage)
        {
            // Every column is copied, including the primary key, so the copy still identifies the
            // same row. A new column must also be added here, or copies handed to senders will
            // lack it.
            this.OutboxMessageId = oMessage.OutboxMessageId;
            this.Priority = oMessage.Priority;
            this.CreatedDate = oMessage.CreatedDate;
            this.LastAttemptedDate = oMessage.LastAttemptedDate;
            this.TotalAttempts = oMessage.TotalAttempts;
            this.MessageTypeName = oMessage.MessageTypeName;
            this.MessageJson = oMessage.MessageJson;
            this.ContextJson = oMessage.ContextJson;
            this.LookupToken = oMessage.LookupToken;
            this.LookupJson = oMessage.LookupJson;
        }
        #endregion
        #region Properties

        /// <summary>
        /// Gets or sets the OutboxMessageId column data.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int OutboxMessageId { get; set; }

        /// <summary>
        /// Gets or sets the Priority column data.
        /// </summary>
        [Indexed]
        public OutboxMessagePriority Priority { get; set; }

        /// <summary>
        /// Gets or sets the CreatedDate column data.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Gets or sets the LastAttemptedDate column data.
        /// </summary>
        public DateTime LastAttemptedDate { get; set; }

        /// <summary>
        /// Gets or sets the TotalAttempts column data.
        /// </summary>
        public int TotalAttempts { get; set; }

        /// <summary>
        /// Gets or sets the type name of the message (used for sender lookup).
        /// </summary>
        public string MessageTypeName { get; set; }

        /// <summary>
        /// Gets or sets the MessageJson column data.
        /// </summary>
        public string MessageJson { get; set; }

        /// <summary>
        /// Gets or sets the ContextJson column data.
        /// </summary>
        public string ContextJson { get; set; }

        /// <summary>
        /// Gets or sets the optional lookup token.
        /// </summary>
        [Indexed]
        public string LookupToken { get; set; }

        /// <summary>
        /// Gets or sets the LookupJson column data.
        /// </summary>
        public string LookupJson { get; set; }

        #endregion
        #region (Public) Methods
        /// <summary>
        /// Helper method called to produce a string representation of the current object.
        /// </summary>
        /// <returns>A string containing a pretty-printed representation of the current object's properties.</returns>
		public override string ToString()
        {
            // Same reflection-based formatting as BaseTable.
            return (StringUtilities.GetProperties(this));
        }
        #endregion

    }
}
