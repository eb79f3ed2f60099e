/*
 * Read-only application and company names, short names, app version and host system string
 * supplied by the platform.
 */
namespace BririDex.Shared.Core.Environment
{
    public interface IPlatformApplicationInfo
    {
        string AppName { get; }
        string AppShortName { get; }
        string AppVersion { get; }
        string CompanyName { get; }
        string CompanyShortName { get; }
        string HostSystem { get; }
    }
}
