/*
 * Keeps groups of platform views keyed by an ID of type T and switches which group is shown. Add
 * replaces any group that has the same ID. AddInferHidden also gives every stored group a hide
 * list of the views shown by the other groups. ShowGroup asks the chosen group to show itself and
 * records it as current only on success. It then passes the group's back-navigation flag to the
 * optional platform navigation.
 */
using BririDex.Shared.Core.Diagnostics;
using System.Collections.Generic;
using System.Linq;

namespace BririDex.Shared.Core.UI.ViewCoordination
{
	public class ViewCoordinator<T>
	{
		protected Dictionary<T, CoordinatedViewGroup<T>> m_dictViewGroups;
		protected T m_oCurrentID;
		public IPlatformNavigation PlatformNavigation { get; set; }
		public T CurrentID { get { return m_oCurrentID; } }
		public ViewCoordinator() : this(null)
		{

		}
		public ViewCoordinator(IPlatformNavigation oPlatformNavigation)
		{
			PlatformNavigation = oPlatformNavigation;
			m_dictViewGroups = new Dictionary<T, CoordinatedViewGroup<T>>();
		}

		public bool Remove(CoordinatedViewGroup<T> oCoordinatedViewGroup)
		{
			return Remove(oCoordinatedViewGroup.ID);
		}

		/// <summary>
		/// Removing an ID that is not present does nothing, and the result is true either way.
		/// </summary>
		public bool Remove(T oID)
		{
			bool bSuccess = false;

			m_dictViewGroups.Remove(oID);
			bSuccess = true;

			Logger.Trace("[ViewCoordinator:Remove] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		public bool Add(CoordinatedViewGroup<T> oViewGroup)
		{
			bool bSuccess = false;
			Logger.Trace("[ViewCoordinator:Add] ID=" + oViewGroup.ID);

			// Removing first lets Add replace an existing group, because Dictionary.Add alone
			// throws on a duplicate key.
			Remove(oViewGroup);
			m_dictViewGroups.Add(oViewGroup.ID, oViewGroup);
			bSuccess = true;

			Logger.Trace("[ViewCoordinator:Add] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		public bool AddInferHidden(CoordinatedViewGroup<T> oViewGroup)
		{
			bool bSuccess = false;

			Logger.Trace("[ViewCoordinator:AddInferHidden] ID=" + oViewGroup.ID);

			// Add the specified view group
			Add(oViewGroup);

			// Create a list of all views so we can find views that should be hidden for each view group...
			List<IPlatformView> lShowAll = new List<IPlatformView>();
			foreach (KeyValuePair<T, CoordinatedViewGroup<T>> kvp in m_dictViewGroups)
			{
				// A view shown by several groups appears here several times. The check below keeps
				// each hide list free of repeats.
				lShowAll.AddRange(kvp.Value.ShowViews);
			}
			Logger.Trace("[ViewCoordinator:AddInferHidden] Total views to Show = " + lShowAll.Count.ToString());
			foreach (KeyValuePair<T, CoordinatedViewGroup<T>> kvp in m_dictViewGroups)
			{
				if (!kvp.Equals(default(KeyValuePair<T, CoordinatedViewGroup<T>>)))
				{
					// Create a list of all the inferred hide views
					foreach (IPlatformView oView in lShowAll)
					{
						// Views are compared with SamePlatformView, and a view a group shows
						// itself is never added to its own hide list. Example: if A shows {v1,v2}
						// and B shows {v2,v3}, then A gains v3 to hide and B gains v1.
						if ((oView != null) && (!kvp.Value.ShowViews.Any(plat => (plat != null) && plat.SamePlatformView(oView))))
						{
							// The hide list is created on demand. Entries already present are
							// kept, so the list only grows.
							if (kvp.Value.HideViews==null)
							{
								kvp.Value.HideViews = new List<IPlatformView>();
							}
							if (!kvp.Value.HideViews.Any(plat => (plat != null) && plat.SamePlatformView(oView)))
							{
								kvp.Value.HideViews.Add(oView);
							}
						}
					}

					if (kvp.Key != null)
					{
						Logger.Trace("[ViewCoordinator:AddInferHidden] Key T=" + kvp.Key);
					}
					if ((kvp.Value != null) && (kvp.Value.HideViews != null))
					{
						Logger.Trace("[ViewCoordinator:AddInferHidden] Value HideViews.Count=" + kvp.Value.HideViews.Count.ToString());
					}
				}
			}
			bSuccess = true;
			Logger.Trace("[ViewCoordinator:AddInferHidden] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}

		public bool ShowGroup(T oID)
		{
			bool bSuccess = false;
			Logger.Trace("[ViewCoordinator:ShowGroup] oID=" + oID);
			// The previous ID is saved so that an unknown ID or a failed Show restores it.
			T oLastID = m_oCurrentID;
			m_oCurrentID = oID;

			CoordinatedViewGroup<T> oViewGroup = null;
			if (m_dictViewGroups.TryGetValue(oID, out oViewGroup))
			{
				Logger.Trace("[ViewCoordinator:ShowGroup] oViewGroup=" + oViewGroup);
				bSuccess = oViewGroup.Show();

				// Back navigation is changed only after a successful Show, and only when platform
				// navigation was supplied.
				if (bSuccess && (PlatformNavigation != null))
				{
					PlatformNavigation.EnableBackwardkNavigation(oViewGroup.BackNavigationEnabled);
				}
			}
			if (!bSuccess)
			{
				m_oCurrentID = oLastID;
			}
			Logger.Trace("[ViewCoordinator:ShowGroup] bSuccess=" + bSuccess.ToString());
			return bSuccess;
		}
	}
}
