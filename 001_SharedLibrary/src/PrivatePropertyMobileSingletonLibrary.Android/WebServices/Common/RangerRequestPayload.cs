/*
 * Empty base type for every request payload, as RangerRequest's type constraint requires.
 */
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.Common
{
    public class RangerRequestPayload : BaseJsonObject
    {
        //
        // Construction
        //
        public RangerRequestPayload() : base()
        {
        }
    }
}
