/*
 * Service for the job save call, addressed by the lot base segment plus saveJob. The request is
 * passed in through the constructor.
 */
using BririDex.Shared.Core.Diagnostics;

using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveJob
{
    public class SaveJobService : RangerService
    {
        //
        // Class Constants
        //
        protected const string SERVICE_URL_SEGMENT = "saveJob";

        //
        // Construction
        //
        public SaveJobService(SaveJobRequest oRequest) : base(LOT_MANAGEMENT_BASE_URL_SEGMENT, SERVICE_URL_SEGMENT, oRequest)
        {
            Logger.Trace("[SaveJobService:SaveJobService]");
        }
    }
}
