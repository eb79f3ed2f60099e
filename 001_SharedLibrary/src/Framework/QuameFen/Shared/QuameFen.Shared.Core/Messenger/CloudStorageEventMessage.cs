using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    /// <summary>
    /// Published when a cloud file is created or uploaded, and when an upload pass completes.
    /// </summary>
    public class CloudStorageEventMessage : BaseMessage
    {
        /// <summary>
        /// The counts of an upload pass.
        /// </summary>
        public class UploadSummary
        {
            public int SuccessCount { get; set; }
            public int PendingCount { get; set; }
        }

        public CloudStorageEvent CloudStorageEvent { get; set; }
        public UploadSummary Summary { get; set; }
    }
}
