using System.Collections.Generic;

using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.DeviceServices
{
    /// <summary>
    /// EmailManager
    /// </summary>
    public class EmailManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EmailManager"/> class.
        /// </summary>
        public EmailManager()
        {
            Logger.Trace("[EmailManager:EmailManager]");
        }

        /// <summary>
        /// Sends the specified s email.
        /// </summary>
        /// <param name="oRecipients">The o recipients.</param>
        /// <param name="sSubject">The s subject.</param>
        /// <param name="sBody">The s body.</param>
        /// <returns></returns>
        public virtual bool SendEmail(List<string> oRecipients, string sSubject, string sBody)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformEmail                      oPlatformNativeEmail = TinyIoCContainer.Current.Resolve<IPlatformEmail>();
                if (oPlatformNativeEmail != null)
                {
                    bSuccess                        = oPlatformNativeEmail.SendEmail(oRecipients, sSubject, sBody);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[EmailManager:SendEmail] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[EmailManager:SendEmail] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
    }
}
