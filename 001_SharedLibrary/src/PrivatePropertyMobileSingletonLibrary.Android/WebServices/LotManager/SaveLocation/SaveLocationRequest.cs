/*
 * Request for the location save call. saveLocationRequest gives public access to the payload,
 * because the inherited getter is protected.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.LotManager.SaveLocation
{
    public class SaveLocationRequest : RangerRequest<SaveLocationRequestPayload>
    {

        public SaveLocationRequest() : base()
        {
            Logger.Trace("[SaveLocationRequest:SaveLocationRequest]");
        }

        //
        // Properties
        //
        public SaveLocationRequestPayload saveLocationRequest => Payload;
    }
}
