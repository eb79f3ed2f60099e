/*
 * Body of the getConfiguration request; it holds only the session ID whose configuration is
 * requested.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Documentation for class GetConfigurationRequestPayload.
    /// </summary>
    public class GetConfigurationRequestPayload : RangerRequestPayload
    {
        #region Properties...
        /// <summary>
        /// The constructor sets this to 0, and it stays 0 until assigned.
        /// </summary>
        public long SessionID { get; set; }
        #endregion

        #region Constructor...
        public GetConfigurationRequestPayload()
        {
            Logger.Trace($"[{nameof(GetConfigurationRequestPayload)}:{nameof(GetConfigurationRequestPayload)}]");

            SessionID = 0;
        }
        #endregion
    }
}
