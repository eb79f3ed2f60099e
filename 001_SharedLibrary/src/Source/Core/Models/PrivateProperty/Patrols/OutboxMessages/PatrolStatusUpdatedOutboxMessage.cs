/*
 * Declares two outbox message types for patrol status changes and a context that carries a status.
 * Both message classes reuse SaveStatusRequestPayload and add no members of their own.
 * PatrolStatusUpdateOutboxContext extends PatrolOutboxContext so that a job ID and a status string
 * travel together.
 */
using TinyIoC;

using Newtonsoft.Json;


using QuameFen.Shared.Core.Database.PrivateProperty.Patrols;

using QuameFen.Shared.Core.WebServices.PrivateProperty.PatrolJobService.SaveStatus;

namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    public class PatrolUnassignedOutboxMessage : SaveStatusRequestPayload
    {

        public PatrolUnassignedOutboxMessage() : base()
        {
        }
    }

    public class PatrolStatusUpdateOutboxMessage : SaveStatusRequestPayload
    {

        public PatrolStatusUpdateOutboxMessage() : base()
        {
        }
    }

    public class PatrolStatusUpdateOutboxContext : PatrolOutboxContext
    {
        /// <summary>
        /// Stored as given, with no validation; null is allowed.
        /// </summary>
        protected string _Status;

        public string Status
        {
            get
            {
                return _Status;
            }
            set
            {
                _Status = value;
            }
        }

        public PatrolStatusUpdateOutboxContext() : base()
        {
        }
    }

}
