/*
 * Base service for the lot endpoints. It fixes the host and path constants that derived services
 * combine into their URLs, and it relaxes response deserialization.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class RangerService : BaseService
    {
        //
        // Class Constants
        //
        protected const string LOT_MANAGEMENT_BASE_URL_SEGMENT = WEB_SERVICE_HOST + "trackerws/lotmasterservice.asmx/";
        protected const string BASE_URL = LOT_MANAGEMENT_BASE_URL_SEGMENT;

        protected const string WEB_SERVICE_HOST = "https://test.lotservices.example/";

        //
        // Construction
        //
        public RangerService() : base("", "", null)
        {
            Logger.Trace("[RangerService:RangerService:1]");
        }
        public RangerService(string sServiceUrlSegment, string sMethodUrlSegment, BaseRequest oRequest) : base(sServiceUrlSegment, sMethodUrlSegment, oRequest)
        {
            Logger.Trace("[RangerService:RangerService:2]");
        }
        //
        // Overloads
        //
        protected override async Task<JsonSerializerSettings> SetResponseJsonDeserializationSettings()
        {
            Logger.Trace("[RangerService:SetResponseJsonDeserializationSettings] IGNORE NULL VALUES");

            Logger.Trace("[RangerService:SetResponseJsonDeserializationSettings] ----> Fix me at some point in the future");

            return new JsonSerializerSettings
            {
                NullValueHandling = NullValueHandling.Ignore,
                MissingMemberHandling = MissingMemberHandling.Ignore
            };
        }
    }
}
