/*
 * Credential kinds for a session, Driver or User, with Unknown as the zero default.
 */
namespace QuameFen.Shared.Core.Models.Session
{
    public enum SessionCredentialsType
    {
        Unknown,
        Driver,
        User
    };
}
