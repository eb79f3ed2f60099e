/*
 * Keeps messages in memory as one string, each starting with a newline, filtered by a level fixed
 * at construction.
 */
using QuameFen.Shared.Common.Enums;
using System;
using System.Text;

namespace QuameFen.Shared.Common.Diagnostics
{
    public class StringBuilderLogger : ILogger
    {
        StringBuilder sLog;

        public LoggerLevelEnum LogLevel { get; private set; }

        public string Log { get => sLog.ToString(); }

        public StringBuilderLogger()
        {
            ClearLog();
            LogLevel = LoggerLevelEnum.TRACE;
        }

        public StringBuilderLogger(LoggerLevelEnum level)
        {
            ClearLog();
            LogLevel = level;
        }

        public void Trace(string sMessage)
        {
            // TRACE is the lowest level, so a TRACE logger keeps both kinds of message while an
            // INFO logger drops Trace calls.
            if (LogLevel <= LoggerLevelEnum.TRACE)
            {
                sLog.Append(Environment.NewLine + sMessage);
            }
        }

        public void Info(string sMessage)
        {
            if (LogLevel <= LoggerLevelEnum.INFO)
            {
                sLog.Append(Environment.NewLine + sMessage);
            }
        }

        /// <summary>
        /// The constructors call this first, so Log never reads a null builder.
        /// </summary>
        public void ClearLog()
        {
            sLog = new StringBuilder();
        }
    }
}
