using TinyIoC;

using Newtonsoft.Json;

using BririDex.Sync.Messages;

using QuameFen.Shared.Core.ApplicationStorage;
using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;
using QuameFen.Shared.Core.ServiceProxy.PrivateProperty.PatrolJob;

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
