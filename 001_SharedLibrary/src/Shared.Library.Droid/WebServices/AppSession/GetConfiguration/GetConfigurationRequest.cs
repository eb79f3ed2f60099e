/*
 * Request envelope for the getConfiguration call, typed so that the shared RangerRequest base
 * carries a GetConfigurationRequestPayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Documentation for class GetConfigurationRequest.
    /// </summary>
    public class GetConfigurationRequest : RangerRequest<GetConfigurationRequestPayload>
    {
        /// <summary>
        /// Read-only alias for the inherited Payload, under the name req.
        /// </summary>
        public GetConfigurationRequestPayload req
        {
            get
            {
                return Payload;
            }
        }

        public GetConfigurationRequest()
        {
            Logger.Trace($"[{nameof(GetConfigurationRequest)}:{nameof(GetConfigurationRequest)}]");
        }
    }
}
