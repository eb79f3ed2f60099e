/*
 * Request for the job save call. saveJobRequest is the public view of the payload, whose base
 * getter is protected.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveJob
{
    public class SaveJobRequest : RangerRequest<SaveJobRequestPayload>
    {
        public SaveJobRequest() : base()
        {
            Logger.Trace("[SaveJobRequest:SaveJobRequest]");
        }

        //
        // Properties
        //
        public SaveJobRequestPayload saveJobRequest => Payload;
    }
}
