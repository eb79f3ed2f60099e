/*
 * Client kinds for a session; Unknown is zero, so it is the default.
 */
namespace QuameFen.Shared.Core.Models.Session
{
    public enum SessionClientType
    {
        Unknown,
        LotManager,
        PrivateProperty
    };
}
