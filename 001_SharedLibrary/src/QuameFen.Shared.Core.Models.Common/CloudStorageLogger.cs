/*
 * Adapts the cloud-storage library's ILogger interface to the shared diagnostics logger, so each
 * Trace message from that library is passed to the static Logger.Trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.CloudStorage.Common.Diagnostics;

namespace QuameFen.Shared.Core.Models.Common
{
    public class CloudStorageLogger : QuameFen.Shared.CloudStorage.Common.Diagnostics.ILogger
    {
        //==========================================================================
        // Function: Trace
        public void Trace(string sMessage)
        {
            BririDex.Shared.Core.Diagnostics.Logger.Trace(sMessage);
        }
    }
}
