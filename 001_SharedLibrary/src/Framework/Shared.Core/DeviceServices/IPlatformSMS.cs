/*
 * Platform hook that sends an SMS text to a list of recipients, returning success.
 */
using System.Collections.Generic;

namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformSMS
    {
        bool SendSMS(List<string> oRecipients, string sMessage);
    }
}
