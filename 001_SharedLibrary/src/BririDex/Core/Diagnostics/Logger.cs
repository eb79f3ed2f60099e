/*
 * Sends trace messages to a platform logger that is resolved from the current TinyIoC container
 * and held in a static property shared by all callers. Trace resolves the logger on first use, and
 * again on every call while none is registered, so messages sent before registration are dropped.
 * Reinitialize forces a fresh resolve, and Enabled false skips all of this.
 */
using TinyIoC;

namespace BririDex.Shared.Core.Diagnostics
{
	public class Logger
	{
		public static bool Enabled { get; set; }=true;
		protected static IPlatformLogger PlatformLogger{ get; set; }
		private Logger()
		{
		}

		public static bool Reinitialize()
		{
			return Initialize();
		}

		protected static bool Initialize()
		{
			bool bSuccess = false;
			try
			{
				PlatformLogger = TinyIoCContainer.Current.Resolve<IPlatformLogger>();
			}
			catch (TinyIoCResolutionException)
			{ 
				// No platform specific registration, so discard and fall through...
				PlatformLogger = null;
			}
			if (PlatformLogger != null)
			{
				bSuccess = true;
			}
			return bSuccess;
		}
		public static void Trace(string sMessage)
		{
			Trace(sMessage, TraceLevel.Info);
		}
		public static void Trace(string sMessage, TraceLevel eTraceLevel)
		{
			if (Logger.Enabled)
			{
				if (PlatformLogger==null)
				{
					Initialize();
				}
				if (PlatformLogger != null)
				{
					PlatformLogger.Trace(sMessage, eTraceLevel);
				}
			}
		}
	}
}
