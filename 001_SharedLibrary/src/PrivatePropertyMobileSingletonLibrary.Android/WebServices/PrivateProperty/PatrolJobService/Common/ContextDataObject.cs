/*
 * Carries patrol job and session identifiers along with a protocol version. The version defaults
 * to 1, while both identifiers start at 0.
 */
using BririDex.Shared.Core.WebServices;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class ContextDataObject : BaseJsonObject
    {
        public ContextDataObject() : base()
        {
            //
            // Initialize
            //
            protocolVersion = 1;
        }

        public long patrolJobID { get; set; }
        public long sessionID { get; set; }
        public long protocolVersion { get; set; }
    }
}
