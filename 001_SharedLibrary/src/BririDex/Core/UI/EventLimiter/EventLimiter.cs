/*
 * Limits events per target object. IsEventTooSoon reports whether the last accepted event for the
 * same target was less than Interval ago, and Interval defaults to one second. Only accepted
 * events refresh the stored time, so a run of rejected calls does not extend the wait.
 */
using BririDex.Shared.Core.Diagnostics;
using System;
using System.Collections.Generic;


namespace BririDex.Shared.Core.UI.EventLimiter
{
	public class EventLimiter
	{
		/// <summary>
		/// Targets are matched by Equals and GetHashCode. An entry is only removed to be replaced,
		/// so one entry stays for every target ever seen.
		/// </summary>
		protected Dictionary<Object, DateTime> m_oDictionary = new Dictionary<object, DateTime>();
		public TimeSpan Interval { get; set; }
		public EventLimiter() : this(new TimeSpan(0, 0, 1))
		{
		}
		public EventLimiter(TimeSpan oInterval)
		{
			this.Interval = oInterval;
			Logger.Trace("[EventLimiter:EventLimiter]");
		}

		public bool IsEventTooSoon(Object oTarget)
		{
			bool bTooSoon = false;
			DateTime oNow = DateTime.Now;
			if (m_oDictionary.ContainsKey(oTarget))
			{
				DateTime oLastEvent;
				if (m_oDictionary.TryGetValue(oTarget, out oLastEvent))
				{
					TimeSpan tsDifference = oNow - oLastEvent;
					// Example: with a 1 s interval, a call 400 ms after the stored time compares
					// as -1 and is too soon. At exactly 1 s Compare gives 0, so that event is
					// accepted.
					int iCompare = TimeSpan.Compare(tsDifference, Interval);
					Logger.Trace("[EventLimiter:IsEventTooSoon] tsDifference.TotalMilliseconds=" + tsDifference.TotalMilliseconds.ToString());
					Logger.Trace("[EventLimiter:IsEventTooSoon] iCompare=" + iCompare.ToString());
					if (iCompare == -1)
					{
						bTooSoon = true;
					}
				}
				if (!bTooSoon)
				{
					m_oDictionary.Remove(oTarget);
				}
			}
			// A rejected event keeps its old entry, so its time is not updated. A new target or an
			// accepted event stores the current time.
			if (!m_oDictionary.ContainsKey(oTarget))
			{
				m_oDictionary.Add(oTarget, oNow);
			}
			if (bTooSoon)
			{
				Logger.Trace("[EventLimiter:IsEventTooSoon] TOO SOON! Event should be ignored.");
			}
			return bTooSoon;
		}
	}
}
