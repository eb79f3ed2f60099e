using System;
using System.Diagnostics;

namespace QuameFen.Shared.CloudStorage.Common.Diagnostics
{
  public class LoggerTraceListener : TraceListener
  {
    protected static ILogger s_oLogger;

    /// <summary>
    /// Constructor that registers the logger to listen to the Trace messages.
    /// </summary>
    public LoggerTraceListener(ILogger oLogger)
    {
      s_oLogger = oLogger;
      Trace.Listeners.Add(this);
    }

    public override void Write(string sMessage)
    {
      if (s_oLogger != null)
      {
        s_oLogger.Trace(sMessage);
      }
    }

    public override void WriteLine(string sMessage)
    {
      Write(sMessage + Environment.NewLine);
    }
  }
}
