/*
 * Declares a logging contract: trace a message, optionally with an Info, Warning or Error level.
 */
namespace BririDex.Shared.Core.Diagnostics
{
    public enum TraceLevel { Info, Warning, Error }

    public interface IPlatformLogger
    {
        void Trace(string sMessage);
        void Trace(string sMessage, TraceLevel eTraveLevel);
    }
}
