using BririDex.Shared.Core.Messenger;

namespace QuameFen.Shared.Core.Messenger
{
    /// <summary>
    /// Published when a session logs in or out.
    /// </summary>
    public class SessionEventMessage : BaseMessage
    {
        public SessionEvent SessionEvent { get; set; }
    }
}
