/*
 * Body of the GPS response. It adds no members to RangerResponsePayload, and its constructor only
 * logs.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS
{
    /// <summary>
    /// Documentation for class HandleGPSResponsePayload.
    /// </summary>
    public class HandleGPSResponsePayload : RangerResponsePayload
    {
        #region Constructor...
        public HandleGPSResponsePayload() : base()
        {
            Logger.Trace($"[{nameof(HandleGPSResponsePayload)}:{nameof(HandleGPSResponsePayload)}]");
        }
        #endregion
    }
}
