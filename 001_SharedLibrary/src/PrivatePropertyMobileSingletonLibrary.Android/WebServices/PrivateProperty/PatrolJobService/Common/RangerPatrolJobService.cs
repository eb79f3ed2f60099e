/*
 * Base for patrol job calls. Its constructor first runs the parameterless RangerService
 * constructor, then replaces the empty service segment with the host plus the patrol job path.
 * Each derived class sets its own method segment.
 */
using BririDex.Shared.Core.Diagnostics;
using BririDex.Shared.Core.Environment;
using BririDex.Shared.Core.WebServices;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common
{
    public class RangerPatrolJobService : RangerService
    {
        //
        // Class Constants
        //
        protected const string SERVICE_URL_SEGMENT = WEB_SERVICE_HOST + "pp/patrolJobService.asmx/";

        //
        // Constructors
        //
        public RangerPatrolJobService()
        {
            Logger.Trace("[RangerPatrolJobService:RangerPatrolJobService]");
            //
            // Initialize
            //
            ServiceUrlSegment = SERVICE_URL_SEGMENT;
        }
    }
}
