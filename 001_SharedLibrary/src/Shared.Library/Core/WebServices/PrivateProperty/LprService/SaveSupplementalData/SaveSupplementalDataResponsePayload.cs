/*
 * Response payload for the supplemental-data save; its only field, Context, is a long that stays 0
 * unless the response sets it.
 */
using QuameFen.Shared.Core.WebServices.Common;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.LprService.SaveSupplementalData
{
    public class SaveSupplementalDataResponsePayload : RangerResponsePayload
    {
        public long Context { get; set; }

        public SaveSupplementalDataResponsePayload()
        {
            Logger.Trace("[SaveSupplementalDataResponsePayload:SaveSupplementalDataResponsePayload]");
        }
    }
}
