

/*
 * Holds the patrol job ID for an outbox context as a plain settable value with no checks, so it
 * stays zero until assigned.
 */
namespace QuameFen.Shared.Core.Models.PrivateProperty.Patrols.OutboxMessages
{
    public class PatrolOutboxContext
    {
        protected long _PatrolJobID;

        public long PatrolJobID
        {
            get
            {
                return _PatrolJobID;
            }
            set
            {
                _PatrolJobID = value;
            }
        }

        public PatrolOutboxContext()
        {
        }
    }
}
