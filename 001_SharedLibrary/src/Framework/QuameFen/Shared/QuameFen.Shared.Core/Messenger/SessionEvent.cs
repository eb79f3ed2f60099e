/*
 * Session events for the messenger, Login and Logout, with Unknown as the zero default.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum SessionEvent
    {
        Unknown,
        Login,
        Logout
    }
}
