/*
 * Sink contract that Logger sends messages to; Log exposes the text gathered so far.
 */
using QuameFen.Shared.Common.Enums;

namespace QuameFen.Shared.Common.Diagnostics
{
    public interface ILogger
    {
        LoggerLevelEnum LogLevel { get; }

        string Log { get; }

        void Trace(string sMessage);

        void Info(string sMessage);
    }

}
