using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Utilities;
using QuameFen.Shared.Core.Database;
using QuameFen.Shared.Core.Communication.SignalR.Messages;
using TinyIoC;

namespace QuameFen.Shared.Core.Communication.SignalR
{
    public class RangerSignalRDuplicateFilter
    {
        #region Constants...
        protected const int HISTORY_COUNT = 20;
        #endregion

        #region Properties...
        /// <summary>
        /// Optional List of SignalR message-id's that are ok to be duplicated.
        /// </summary>
        protected List<string> Whitelist { get; set; }
        #endregion

        #region Constructor...
        public RangerSignalRDuplicateFilter(List<string> oWhitelist = null) : base()
        {
            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(RangerSignalRDuplicateFilter)}]");
            Whitelist = oWhitelist;
        }
        #endregion

        #region Methods...
        /// <summary>
        /// Check if the SignalR message-id inside the given SignalRMessage oMessage is a duplicate.
        /// </summary>
        /// <param name="oMessage">A <see cref="SignalRMessage"/> object to inspect.</param>
        /// <returns>True if the SignalR message-id inside the given SignalRMessage oMessage is a duplicate, otherwise false.</returns>
        public async Task<bool> IsDuplicateMessageID(SignalRMessage oMessage)
        {
            string sMessageID = null;

            if (oMessage != null)
                sMessageID = oMessage.MessageID;

            return await IsDuplicateMessageID(sMessageID);
        }

        /// <summary>
        /// Check if the given SignalR message-id string sMessageID is a duplicate.
        /// </summary>
        /// <param name="sMessageID">A SignalR message-id string value to inspect.</param>
        /// <returns>True if the given SignalR message-id string sMessageID is a duplicate, otherwise false.</returns>
        public async Task<bool> IsDuplicateMessageID(string sMessageID)
        {
            bool bDuplicate = false;
            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(IsDuplicateMessageID)}] sMessageID=" + StringUtilities.ForceString(sMessageID, "NULL!!"));

            if (!string.IsNullOrEmpty(sMessageID) && !IsWhitelisted(sMessageID))
            {
                ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

                if (oConfigDB != null)
                {
                    List<string> oMessageIDs = await Load(oConfigDB);

                    if (oMessageIDs.Contains(sMessageID))
                    {
                        bDuplicate = true;
                    }
                    else
                    {
                        // Trim the list below HISTORY_COUNT by dropping the oldest entries at the front of the List...
                        while (oMessageIDs.Count >= HISTORY_COUNT)
                        {
                            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(IsDuplicateMessageID)}] Remove Item");
                            oMessageIDs.RemoveAt(0);
                        }

                        // Add the new value to the end of the list...
                        oMessageIDs.Add(sMessageID);

                        await Save(oConfigDB, oMessageIDs);
                    }
                }
            }

            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(IsDuplicateMessageID)}] bDuplicate=" + bDuplicate.ToString());
            return bDuplicate;
        }

        /// <summary>
        /// Forget the SignalR message-id inside the given SignalRMessage oMessage, so that it is no duplicate when it comes again.
        /// </summary>
        /// <param name="oMessage">A <see cref="SignalRMessage"/> object whose message-id to forget.</param>
        /// <returns>True if the message-id was forgotten, otherwise false.</returns>
        public async Task<bool> ForgetMessageID(SignalRMessage oMessage)
        {
            bool bForgotten = false;
            ConfigurationDataModel oConfigDB = TinyIoCContainer.Current.Resolve<ConfigurationDataModel>();

            if (oMessage != null && oConfigDB != null)
            {
                List<string> oMessageIDs = await Load(oConfigDB);

                if (oMessageIDs.Remove(oMessage.MessageID))
                {
                    bForgotten = await Save(oConfigDB, oMessageIDs);
                }
            }

            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(ForgetMessageID)}] bForgotten=" + bForgotten.ToString());
            return bForgotten;
        }

        /// <summary>
        /// Check if the given SignalR message-id string sMessageID is whitelisted.
        /// </summary>
        /// <param name="sMessageID">A SignalR message-id string value to inspect.</param>
        /// <returns>True if the given SignalR message-id string sMessageID is whitelisted, otherwise false.</returns>
        protected bool IsWhitelisted(string sMessageID)
        {
            bool bWhitelisted = false;
            if (Whitelist != null && sMessageID != null && Whitelist.Contains(sMessageID))
                bWhitelisted = true;

            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(IsWhitelisted)}] bWhitelisted=" + bWhitelisted.ToString());
            return bWhitelisted;
        }
        #endregion

        #region ConfigurationDatabase Methods...
        protected async Task<List<string>> Load(ConfigurationDataModel oConfigDB)
        {
            List<string> oMessageIDs = null;

            if (oConfigDB != null)
            {
                try
                {
                    oMessageIDs = await oConfigDB.Get<List<string>>(@"SignalRMessageIDs");
                }
                catch (Exception e)
                {
                    Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(Load)}] EXCEPTION E=" + e.ToString());
                }
            }

            // If the load was not successful, at least initialize the List so 'this' object can exist...
            if (oMessageIDs == null)
                oMessageIDs = new List<string>();

            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(Load)}] oMessageIDs=" + string.Join(@", ", oMessageIDs.Select<string, String>(t => t.ToString()).ToArray()));
            return oMessageIDs;
        }

        protected async Task<bool> Save(ConfigurationDataModel oConfigDB, List<string> oMessageIDs)
        {
            bool bSuccess = false;

            if (oConfigDB != null)
            {
                try
                {
                    await oConfigDB.Set<List<string>>(@"SignalRMessageIDs", oMessageIDs);
                    bSuccess = true;
                }
                catch (Exception e)
                {
                    Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(Save)}] EXCEPTION E=" + e.ToString());
                }
            }

            Logger.Trace($"[{nameof(RangerSignalRDuplicateFilter)}:{nameof(Save)}] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
        #endregion
    }
}
