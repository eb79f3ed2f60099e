/*
 * Login request. validateUser is the public property that exposes the payload, because
 * RangerRequest's Payload getter is protected.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.ValidateUser
{

    public class ValidateUserRequest : RangerRequest<ValidateUserRequestPayload>
    {
        //
        // Construction
        //
        public ValidateUserRequest() : base()
        {
            Logger.Trace("[ValidateUserRequest:ValidateUserRequest]");
        }
        //
        // Properties
        //
        public ValidateUserRequestPayload validateUser => Payload;
    }
}
