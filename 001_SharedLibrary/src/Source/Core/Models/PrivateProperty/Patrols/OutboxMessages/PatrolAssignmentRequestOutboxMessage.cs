using TinyIoC;

using Newtonsoft.Json;


using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveFromSession;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Message that represents a request to assign a patrol to this device/user.
    /// </summary>
    public class PatrolAssignmentRequestOutboxMessage : SaveFromSessionRequestPayload
    {

        public PatrolAssignmentRequestOutboxMessage() : 
            base()
        {
        }
    }
}
