/*
 * Patrol job lookup service with a parameterless constructor, so it meets ServiceInvoker's new()
 * constraint. The base sets the patrol job path, and this constructor adds getByID as the method.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID
{
    public class GetByIDService : RangerPatrolJobService
    {
        //
        // Class Constants
        //
        protected const string METHOD_URL_SEGMENT = "getByID";

        //
        // Construction
        //
        public GetByIDService() : base()
        {
            Logger.Trace("[GetByIDService:GetByIDService:1]");
            //
            // Initialize
            //
            MethodUrlSegment = METHOD_URL_SEGMENT;
        }
    }
}
