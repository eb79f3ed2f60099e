/*
 * Response for the save-job call: the generic RangerResponse base holds a SaveJobResponsePayload,
 * and this type adds only a construction trace.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveJob
{

    public class SaveJobResponse : RangerResponse<SaveJobResponsePayload>
    {
        //
        // Construction
        //
        public SaveJobResponse() : base()
        {
            Logger.Trace("[SaveJobResponse:SaveJobResponse]");
        }
    }
}
