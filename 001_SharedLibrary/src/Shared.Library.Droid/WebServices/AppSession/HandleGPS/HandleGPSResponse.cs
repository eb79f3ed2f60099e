/*
 * Response envelope for the GPS call, typed so its payload is a HandleGPSResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS
{
    /// <summary>
    /// Documentation for class HandleGPSResponse.
    /// </summary>
    public class HandleGPSResponse : RangerResponse<HandleGPSResponsePayload>
    {
        public HandleGPSResponse()
        {
            Logger.Trace($"[{nameof(HandleGPSResponse)}:{nameof(HandleGPSResponse)}]");
        }
    }
}
