/*
 * Holds a service call's numeric result code and its text. A new instance starts at the sentinel
 * -9999, so it reads as an error until Number is set; only a Number of zero counts as success.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class ErrorInfo : BaseJsonObject
    {
        protected const int ERROR_UNINITIALIZED = -9999;

        public ErrorInfo() : base()
        {
            Logger.Trace("[ErrorInfo:ErrorInfo]");
            //
            // Initialize
            //
            Number = ERROR_UNINITIALIZED;
        }

        //
        // Properties
        //
        public int Number { get; set; }
        public string Description { get; set; }

        public bool IsSuccess()
        {
            return (Number == 0);
        }

        public bool IsError()
        {
            return (Number != 0);
        }
    }
}
