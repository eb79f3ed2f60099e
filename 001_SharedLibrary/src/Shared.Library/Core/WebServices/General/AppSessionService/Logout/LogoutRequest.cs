/*
 * Typed request for the logout call; req returns the inherited Payload as a LogoutRequestPayload,
 * so callers need no cast.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Logout
{
    public class LogoutRequest : RangerRequest<LogoutRequestPayload>
    {
		public LogoutRequestPayload req
		{
			get
			{
				return Payload;
			}
		}

		public LogoutRequest()
        {
            Logger.Trace("[LogoutRequest:LogoutRequest]");
		}
    }
}
