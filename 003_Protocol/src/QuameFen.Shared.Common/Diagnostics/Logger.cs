/*
 * Sends each trace or info message to every ILogger in one shared static bag, and writes it to the
 * console when no logger took it. The bag is process-wide, so adding to it or replacing Loggers
 * changes where all later messages go.
 */
using System;
using System.Collections.Concurrent;

namespace QuameFen.Shared.Common.Diagnostics
{
    public class Logger
    {
        #region Properties
        protected static ConcurrentBag<ILogger> c_oLogger = new ConcurrentBag<ILogger>();
        public static ConcurrentBag<ILogger> Loggers
        {
            get => c_oLogger;
            // Assigning null is allowed: the null checks then send every message to the console.
            set => c_oLogger = value;
        }
        #endregion Properties

        #region Public Static Methods
        public static void Trace(string message)
        {
            bool bLogged = false;
            if (c_oLogger != null)
            {
                try
                {
                    foreach (ILogger oLogger in c_oLogger)
                    {
                        oLogger.Trace(message);
                        // The flag is set only after a call succeeds. If the first logger throws,
                        // the message goes to the console. If a later logger throws, the loggers
                        // after it are skipped and the console is not used.
                        bLogged = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (!bLogged)
            {
                Console.WriteLine(message);
            }
        }

        public static void Info(string message)
        {
            bool bLogged = false;
            if (c_oLogger != null)
            {
                try
                {
                    foreach (ILogger oLogger in c_oLogger)
                    {
                        oLogger.Info(message);
                        bLogged = true;
                    }
                }
                catch (Exception)
                {
                }
            }

            if (!bLogged)
            {
                Console.WriteLine(message);
            }
        }
        #endregion Public Static Methods
    }
}
