/*
 * Typed response for saving a violation status, whose payload is a SaveStatusResponsePayload.
 */
using BririDex.Shared.Core.Diagnostics;
using QuameFen.Shared.Core.WebServices.Common;

namespace QuameFen.Shared.Core.WebServices.PrivateProperty.ViolationService.SaveStatus
{
    public class SaveStatusResponse : RangerResponse<SaveStatusResponsePayload>
    {
        public SaveStatusResponse()
        {
            Logger.Trace("[SaveStatusResponse:SaveStatusResponse]");
        }
    }
}
