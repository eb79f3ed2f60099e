using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    /// <summary>
    /// Published when a storage or tow job is selected or changes.
    /// </summary>
    public class JobEventMessage : BaseMessage
    {
        public JobEvent JobEvent { get; set; }
        public long MasterJobID { get; set; }
        public long StorageJobID { get; set; }
        public long TowJobID { get; set; }
    }
}
