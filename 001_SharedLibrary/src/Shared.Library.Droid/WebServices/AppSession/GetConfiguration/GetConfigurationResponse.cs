/*
 * Response envelope for the getConfiguration call, typed so its payload is a
 * GetConfigurationResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.GetConfiguration
{
    /// <summary>
    /// Documentation for class GetConfigurationResponse.
    /// </summary>
    public class GetConfigurationResponse : RangerResponse<GetConfigurationResponsePayload>
    {
        public GetConfigurationResponse()
        {
            Logger.Trace($"[{nameof(GetConfigurationResponse)}:{nameof(GetConfigurationResponse)}]");
        }
    }
}
