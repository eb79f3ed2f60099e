/*
 * Parses one SignalR text message, with fields split on carets, into an ID, a raw code, a mapped
 * message type and any trailing parameters, and decides whether the message needs an
 * acknowledgement. The string constructor runs the default constructor first and then Parse, so
 * text that can't be parsed leaves the empty defaults and type Unknown. The code is upper-cased
 * only for the table lookup, so MessageCode keeps the text as received.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace QuameFen.Shared.Core.Communication.SignalR.Messages
{
    public class SignalRMessage
    {
        #region Constants...
        /// <summary>
        /// Field layout is ID^CODE^param1^param2 and so on. A caret inside a parameter splits it
        /// into two parameters.
        /// </summary>
        protected const char FIELD_DELIMITER = '^';
        #endregion

        #region Properties...
        public string MessageID { get; protected set; }
        /// <summary>
        /// Stays Unknown when the code isn't a key in MessageCodes.
        /// </summary>
        public SignalRMessageType MessageType { get; protected set; }
        public string MessageCode { get; protected set; }
        public List<string> MessageParameters { get; protected set; }
        #endregion

        #region Message Code Mapping...
        /// <summary>
        /// Mapping that relates MessageCodes to the associated SignalRMessageType.
        /// </summary>
        protected static Dictionary<string, SignalRMessageType> MessageCodes = new Dictionary<string, SignalRMessageType> {
                { "ACK", SignalRMessageType.Ack },
                { "PPTCLU", SignalRMessageType.PrivatePropertyTowCompanyLotsUpdated },
                { "PPSJA", SignalRMessageType.PrivatePropertySpotterJobAssigned },
                { "PPSJU", SignalRMessageType.PrivatePropertySpotterJobUnassigned },
                { "PPJOBU", SignalRMessageType.PrivatePropertySpotterJobUpdated },
                { "PPVIOU", SignalRMessageType.PrivatePropertyViolationUpdated },
                { "PING", SignalRMessageType.Ping },
            };
        #endregion

        #region Constructors...
        public SignalRMessage() : base()
        {
            Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(SignalRMessage)}]");

            MessageID = @"";
            MessageType = SignalRMessageType.Unknown;
            MessageCode = "";
            MessageParameters = new List<string>();
        }

        /// <summary>
        /// Same as the default constructor followed by one Parse call.
        /// </summary>
        public SignalRMessage(string sMessage) : this()
        {
            Parse(sMessage);
        }
        #endregion

        #region Methods...
        /// <summary>
        /// Parses SignalR messages.
        /// </summary>
        /// <param name="sMessage">The string SignalR message we are to parse.</param>
        protected bool Parse(string sMessage)
        {
            bool bSuccess = false;

            if (!string.IsNullOrEmpty(sMessage))
            {
                Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(Parse)}] sMessage={sMessage}");

                // Example: "42^ppsja^7^B" splits into four fields, giving ID "42", code "ppsja"
                // and the parameters "7" and "B".
                List<string> oFields = sMessage.Split(FIELD_DELIMITER).ToList();
                Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(Parse)}] oFields=" + (oFields != null ? String.Join(",", oFields.ToArray()) : "NULL!!!"));

                // With fewer than two fields, such as "42" alone, nothing is assigned and all
                // defaults remain.
                if (oFields != null && oFields.Count >= 2 && oFields[0] != null && oFields[1] != null)
                {
                    MessageID = oFields[0];

                    // The keys in MessageCodes are upper-case, so "ppsja" is upper-cased to find
                    // PrivatePropertySpotterJobAssigned. An unmapped code keeps Unknown.
                    if (MessageCodes.ContainsKey(oFields[1].ToUpper()))
                        MessageType = MessageCodes[oFields[1].ToUpper()];

                    MessageCode = oFields[1];

                    // GetRange(2, Count - 2) takes every field after the code and appends them to
                    // the list the constructor created.
                    if (oFields.Count > 2)
                        MessageParameters.AddRange(oFields.GetRange(2, oFields.Count - 2));
                }
            }

            Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(Parse)}] Complete");
            return bSuccess;
        }

        /// <summary>
        /// Determines if 'this' SignalR message requires an acknowledgement that it was successfully processed.
        /// </summary>
        /// <param name="oWhitelist">An optional list of message IDs that are sent to the client that do not require acknowledgements.</param>
        /// <returns>True is an acknowledgement is required, otherwise false.</returns>
        public bool IsAcknowledgementRequired(List<string> oWhitelist = default(List<string>))
        {
            // An acknowledgement is required unless one of the two cases below applies; the
            // whitelist is checked first.
            bool bRequired = true;

            // With whitelist {"0"}: "0^PING" needs no ack because its ID is whitelisted, "7^ACK"
            // needs none because it is itself an acknowledgement, and "7^PING" needs one.
            if (MessageID != null && oWhitelist != null && oWhitelist.Contains(MessageID))
            {
                Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(IsAcknowledgementRequired)}] MessageID is whitelisted");
                bRequired = false;
            }
            else if (MessageType == SignalRMessageType.Ack)
            {
                Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(IsAcknowledgementRequired)}] MessageType is Ack");
                bRequired = false;
            }

            Logger.Trace($"[{nameof(SignalRMessage)}:{nameof(IsAcknowledgementRequired)}] bRequired=" + bRequired.ToString());
            return bRequired;
        }

        public override string ToString()
        {
            // Returns the text produced by StringUtilities.GetProperties. InvokeAcknowledgement
            // writes it to the log.
            string sMe = StringUtilities.GetProperties(this);
            return sMe;
        }
        #endregion
    }
}
