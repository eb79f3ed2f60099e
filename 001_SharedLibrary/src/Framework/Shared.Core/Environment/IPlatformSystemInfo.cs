/*
 * Declares a contract reporting platform name, version, hardware make and model, and an IP
 * address.
 */
namespace BririDex.Shared.Core.Environment
{
    public interface IPlatformSystemInfo
    {
        string Name { get; }
        string Version { get; }
        string HardwareMake { get; }
        string HardwareModel { get; }
        string GetIPAddress(string sDefault);
    }
}
