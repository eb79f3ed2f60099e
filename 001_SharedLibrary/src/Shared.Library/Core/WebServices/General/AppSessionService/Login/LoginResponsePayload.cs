/*
 * Holds the values returned by a login call. The constructor only logs, so every property stays
 * null until the response fills it in.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.General.AppSessionService.Login
{
    public class LoginResponsePayload : RangerResponsePayload
    {
        public string Username { get; set; }
        /// <summary>
        /// This is a string here, but LogoutRequestPayload.SessionID is a long, so it has to be
        /// parsed before a logout.
        /// </summary>
        public string SessionID { get; set; }
        public string UUID { get; set; }
        public string TcID { get; set; }
        public string TcName { get; set; }

        public LoginResponsePayload()
        {
            Logger.Trace("[LoginResponsePayload:LoginResponsePayload]");
        }
    }
}
