/*
 * Sends each trace message to every sink held in one shared static bag; an exception from any sink
 * silently ends delivery for that message, so later sinks miss it.
 */
using System;
using System.Collections.Concurrent;

namespace QuameFen.Shared.CloudStorage.Common.Diagnostics
{
  public class Logger
  {
    protected static ConcurrentBag<ILogger> c_oLogger = new ConcurrentBag<ILogger>();

    /// <summary>
    /// Logger list to output to
    /// </summary>
    public static ConcurrentBag<ILogger> Loggers { get => c_oLogger; set => c_oLogger = value; }

    public static void Trace(string sMessage)
    {
      // The public setter can replace the bag with null, so this check avoids enumerating null.
      if (c_oLogger != null)
      {
        try
        {
          foreach(var oLog in Loggers)
          {
            oLog.Trace(sMessage);
          }
        }
        catch (Exception)
        {
            // SWALLOW ON PURPOSE
        }
      }
    }
  }
}
