/*
 * Platform hook that sends an email to a list of recipients and returns a success flag.
 */
using System.Collections.Generic;

namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformEmail
    {
        bool SendEmail(List<string> sRecipients, string sSubject, string sBody);
    }
}
