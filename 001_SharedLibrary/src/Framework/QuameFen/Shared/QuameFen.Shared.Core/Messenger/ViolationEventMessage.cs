using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    /// <summary>
    /// Published when a violation is selected or changes.
    /// </summary>
    public class ViolationEventMessage : BaseMessage
    {
        public ViolationEvent ViolationEvent { get; set; }
        public long ViolationID { get; set; }
        public string OfflineID { get; set; }
    }
}
