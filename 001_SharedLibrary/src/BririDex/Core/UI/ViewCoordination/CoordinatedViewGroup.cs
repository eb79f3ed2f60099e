/*
 * Pairs an identifier of type T with views to reveal, views to conceal and a flag for back
 * navigation. Every constructor chains to the four-argument one, which only stores its arguments.
 * The shorter constructors leave HideViews null and set the flag to true unless they are given
 * one. Show runs UpdateVisibility on ShowViews to reveal them and then on HideViews to hide them,
 * and it returns true only when both passes succeed.
 */
using BririDex.Shared.Core.Diagnostics;
using System;
using System.Collections.Generic;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
	public class CoordinatedViewGroup<T>
	{
		public T ID { get; set; }
		public List<IPlatformView> ShowViews { get; set; }
		public List<IPlatformView> HideViews { get; set; }
		public bool BackNavigationEnabled { get; set; }

		/// <summary>
		/// The show list holds a single null entry, so Show reveals nothing yet still reports
		/// success.
		/// </summary>
		public CoordinatedViewGroup(T oID) : this(oID, new List<IPlatformView>() { null }, null, true)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:6]");
		}

		public CoordinatedViewGroup(T oID, IPlatformView lShow) : this(oID, new List<IPlatformView>() { lShow }, null, true)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:5]");
		}

		public CoordinatedViewGroup(T oID, IPlatformView lShow, bool bBackNavigationEnabled) : this(oID, new List<IPlatformView>() { lShow }, null, bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:4]");
		}
		public CoordinatedViewGroup(T oID, List<IPlatformView> lShow) : this(oID, lShow, null, true)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:3]");
		}

		public CoordinatedViewGroup(T oID, List<IPlatformView> lShow, bool bBackNavigationEnabled) : this(oID, lShow, null, bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:2]");
		}

		public CoordinatedViewGroup(T oID, List<IPlatformView> lShow, List<IPlatformView> lHide, bool bBackNavigationEnabled)
		{
			Logger.Trace("[CoordinatedViewGroup:CoordinatedViewGroup:1]");
			ID = oID;
			ShowViews = lShow;
			HideViews = lHide;
			BackNavigationEnabled = bBackNavigationEnabled;
		}

		/// <summary>
		/// Each view is tried on its own, so an exception is logged, turns the result false, and
		/// the loop goes on with the remaining views. A null or empty list returns true.
		/// </summary>
		private bool UpdateVisibility(List<IPlatformView> lViews, bool bShow)
		{
			bool bSuccess = true;
			if (lViews != null)
			{
				foreach (IPlatformView oView in lViews)
				{
					if (oView != null)
					{
						try
						{
							if (bShow)
							{
								oView.Show();
							}
							else
							{
								oView.Hide();
							}
						}
						catch (Exception e)
						{
							Logger.Trace("[CoordinatedViewGroup:Show] EXCEPTION e=" + e.ToString());
							bSuccess = false;
						}
					}
				}
			}
			return bSuccess;
		}

		public bool Show()
		{
			bool bSuccess = false;
			// The && short-circuits, so any failure among the show views skips the hide pass
			// entirely. For example, if the second of two show views throws, the first is shown,
			// no hide view is touched and the result is false.
			if (UpdateVisibility(ShowViews, true) && UpdateVisibility(HideViews,false))
			{
				bSuccess = true;
			}
			Logger.Trace("[CoordinatedViewGroup:Show] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}
	}
}
