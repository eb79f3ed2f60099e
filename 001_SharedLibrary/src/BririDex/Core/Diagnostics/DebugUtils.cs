/*
 * Throws an exception naming the message and detail when an asserted condition is false, unless
 * the caller passes bThrowException false, in which case a failed check is ignored.
 */
using System;

namespace BririDex.Shared.Core.Diagnostics
{
	public static class DebugUtils
	{
		public static void Assert(bool bCondition, string sMessage = null, string sDetailMessage=null, bool bThrowException=true)
		{
			// Null message parts become "Unknown", so the exception text always has both parts.
			sMessage = sMessage == null ? "Unknown" : sMessage;
			sDetailMessage = sDetailMessage == null ? "Unknown" : sDetailMessage;
			if ((!bCondition) && (bThrowException))
			{
				throw new System.Exception("ASSERT - " + sMessage + " " + sDetailMessage);
			}
		}

	}
}
