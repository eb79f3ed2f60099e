/*
 * Base for every response payload. ServiceInvoker treats a call as executed only when ErrorInfo is
 * non-null, and __Type is a plain string field.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class RangerResponsePayload : BaseJsonObject
    {
        //
        // Construction
        //
        public RangerResponsePayload() : base()
        {
            Logger.Trace("[RangerResponsePayload:RangerResponsePayload]");
        }

        //
        // Properties
        //
        public string __Type { get; set; }
        public ErrorInfo ErrorInfo { get; set; }
    }
}
