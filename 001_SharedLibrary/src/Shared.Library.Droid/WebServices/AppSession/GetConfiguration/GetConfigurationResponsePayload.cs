/*
 * Body of the getConfiguration response. It holds a ConfigurationDataObject with the session ID,
 * company ID, communication mode, signature terms, cloud storage settings and lots.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Documentation for class GetConfigurationResponsePayload.
    /// </summary>
    public class GetConfigurationResponsePayload : RangerResponsePayload
    {
        #region Properties...
        /// <summary>
        /// The constructor doesn't set this, so it stays null until filled in.
        /// </summary>
        public ConfigurationDataObject Configuration { get; set; }
        #endregion

        #region Constructor...
        public GetConfigurationResponsePayload()
        {
            Logger.Trace($"[{nameof(GetConfigurationResponsePayload)}:{nameof(GetConfigurationResponsePayload)}]");
        }
        #endregion
    }
}
