/*
 * Violation events for the messenger; Selected is named besides the zero default Unknown.
 */
namespace QuameFen.Shared.Core.Messenger
{
    public enum ViolationEvent
    {
        Unknown,
        Selected
    }
}
