/*
 * Writes every message to the console and ignores its trace level.
 */
using System;

using BririDex.Shared.Core.Diagnostics;

namespace BririDex.Shared.Droid.Diagnostics
{
	class AndroidLogger : IPlatformLogger
	{
		public void Trace(string sMessage)
		{
			Trace(sMessage,TraceLevel.Info);
		}

		public void Trace(string sMessage,TraceLevel eTraveLevel)
		{
			Console.WriteLine(sMessage);
		}
	}
}
