/*
 * Request envelope for the GPS-reporting call, typed to carry a HandleGPSRequestPayload.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.HandleGPS
{
    /// <summary>
    /// Documentation for class HandleGPSRequest.
    /// </summary>
    public class HandleGPSRequest : RangerRequest<HandleGPSRequestPayload>
    {
        /// <summary>
        /// Read-only alias for the inherited Payload, under the name req.
        /// </summary>
        public HandleGPSRequestPayload req
        {
            get
            {
                return Payload;
            }
        }

        public HandleGPSRequest()
        {
            Logger.Trace($"[{nameof(HandleGPSRequest)}:{nameof(HandleGPSRequest)}]");
        }
    }
}
