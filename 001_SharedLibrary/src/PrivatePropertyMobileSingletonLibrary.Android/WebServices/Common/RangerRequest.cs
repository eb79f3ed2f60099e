/*
 * Generic base request that carries one typed payload. The getter is protected, so each derived
 * request re-exposes the payload through its own public property name.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public abstract class RangerRequest<T> : BaseRequest where T : RangerRequestPayload
    {
        //
        // Construction
        //
        public RangerRequest() : base()
        {
            Logger.Trace("[RangerRequest:RangerRequest]");
        }

        //
        // Properties
        //
        protected T m_oPayload;
        public T Payload
        {
            protected get
            {
                return m_oPayload;
            }

            set
            {
                m_oPayload = value;
            }
        }
    }
}
