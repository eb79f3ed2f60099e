using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.DeviceServices
{
    /// <summary>
    /// PhoneManager
    /// </summary>
    public class PhoneManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PhoneManager"/> class.
        /// </summary>
        public PhoneManager()
        {
            Logger.Trace("[PhoneManager:PhoneManager]");
        }

        /// <summary>
        /// Places a direct dial phone call using the specified phone number.
        /// </summary>
        /// <param name="sPhoneNumber">The parameter s phone number.</param>
        /// <returns></returns>
        public virtual bool Dial(string sPhoneNumber)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformPhone                      oPlatformNativePhone = TinyIoCContainer.Current.Resolve<IPlatformPhone>();
                if (oPlatformNativePhone != null)
                {
                    bSuccess                        = oPlatformNativePhone.Dial(sPhoneNumber);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[PhoneManager:Dial] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[PhoneManager:Dial] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
    }
}
