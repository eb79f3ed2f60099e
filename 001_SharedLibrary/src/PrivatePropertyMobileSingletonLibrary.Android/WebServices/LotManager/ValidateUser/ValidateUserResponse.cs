/*
 * Typed login response that binds RangerResponse to ValidateUserResponsePayload, from which
 * callers read the session and user details.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ValidateUser
{

    public class ValidateUserResponse : RangerResponse<ValidateUserResponsePayload>
    {
        //
        // Construction
        //
        public ValidateUserResponse() : base()
        {
            Logger.Trace("[ValidateUserResponse:ValidateUserResponse]");
        }
    }
}
