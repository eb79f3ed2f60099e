/*
 * Typed request for the login call; the req property returns the inherited Payload as a
 * LoginRequestPayload, so callers can fill it without a cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;


namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Login
{
    public class LoginRequest : RangerRequest<LoginRequestPayload>
    {
		public LoginRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public LoginRequest()
        {
            Logger.Trace("[LoginRequest:LoginRequest]");
		}
    }
}
