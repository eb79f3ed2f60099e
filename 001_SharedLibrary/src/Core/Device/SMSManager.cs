using System.Collections.Generic;
using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.DeviceServices
{
    /// <summary>
    /// SMSManager
    /// </summary>
    public class SMSManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="SMSManager"/> class.
        /// </summary>
        public SMSManager()
        {
            Logger.Trace("[SMSManager:SMSManager]");
        }

        /// <summary>
        /// Sends the s m s.
        /// </summary>
        /// <param name="oRecipients">The o recipients.</param>
        /// <param name="sMessage">The s message.</param>
        /// <returns></returns>
        public virtual bool SendSMS(List<string> oRecipients, string sMessage)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformSMS                        oPlatformNativeSMS = TinyIoCContainer.Current.Resolve<IPlatformSMS>();
                if (oPlatformNativeSMS != null)
                {
                    bSuccess                        = oPlatformNativeSMS.SendSMS(oRecipients, sMessage);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[SMSManager:SendSMS] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[SMSManager:SendSMS] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
    }
}
