/*
 * Generic base response whose payload arrives in the property named d. Payload is a read-only
 * alias of d, used by ServiceInvoker.
 */
using BririDex.Shared.Core.WebServices;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public abstract class RangerResponse<T> : BaseResponse where T : RangerResponsePayload
    {
        //
        // Construction
        //
        public RangerResponse() : base()
        {
            Logger.Trace("[RangerResponse:RangerResponse]");
        }

        //
        // Properties
        //
        public T d { get; set; }
        public T Payload => d;
    }
}
