using TinyIoC;

using Newtonsoft.Json;


using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.GetByID;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    /// <summary>
    /// Message that represents a a device assigning a patrol and needing the assigned patrol from the service.
    /// </summary>
    public class PatrolAssignedOutboxMessage : GetByIDRequestPayload
    {

        public PatrolAssignedOutboxMessage() : 
            base()
        {
        }
    }

    public class PatrolUpdatedOutboxMessage : GetByIDRequestPayload
    {

        public PatrolUpdatedOutboxMessage() :
            base()
        {
        }
    }
}
