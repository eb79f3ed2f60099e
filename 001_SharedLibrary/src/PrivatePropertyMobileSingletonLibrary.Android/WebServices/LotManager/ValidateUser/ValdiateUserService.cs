/*
 * Service for the login call. Both constructors leave the lot base segment and "login" as the URL
 * parts. The parameterless one assigns them after base() has set empty ones, so it can serve as
 * ServiceInvoker's TService; the other passes them to the base along with the request.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;
using QuameFen.Shared.Core.WebServices.LotManager;

namespace QuameFen.Shared.Core.WebServices.LotManager.ValidateUser
{
    public class ValdiateUserService : RangerService
    {
        //
        // Class Constants
        //
        protected const string SERVICE_URL_SEGMENT = "login";

        //
        // Construction
        //
        public ValdiateUserService() : base()
        {
            //
            // Initialize
            //
            ServiceUrlSegment = LOT_MANAGEMENT_BASE_URL_SEGMENT;
            MethodUrlSegment = SERVICE_URL_SEGMENT;
        }

        //
        // Request & Payload Class Helpers
        //
        public ValdiateUserService(ValidateUserRequest oRequest) : base(LOT_MANAGEMENT_BASE_URL_SEGMENT, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[ValdiateUserService:ValdiateUserService]");
        }
    }
}
