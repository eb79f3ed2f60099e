/*
 * Forwards a tap on a cluster item's info window to the InfoWindowClicked callback, passing the
 * item with its payload type.
 */
using Com.Google.Maps.Android.Clustering;
using BririDex.Shared.Core.Diagnostics;
using System;

namespace QuameFen.Shared.Droid.UI.Common.Map
{
    public class BaseClusterItemInfoWindowClickListener<T> : Java.Lang.Object, ClusterManager.IOnClusterItemInfoWindowClickListener
    {
        /// <summary>
        /// Must be assigned before a matching info window is tapped, because the call below is made
        /// without a null check.
        /// </summary>
        public Action<BaseClusterItem<T>> InfoWindowClicked { get; set; }

        public BaseClusterItemInfoWindowClickListener()
        {
            Logger.Trace("[BaseClusterItemInfoWindowClickListener:BaseClusterItemInfoWindowClickListener]");
        }

        //
        // ClusterManager.IOnClusterItemInfoWindowClickListener
        //

        public virtual void OnClusterItemInfoWindowClick(Java.Lang.Object oBaseClusterItem)
        {
            Logger.Trace("[BaseClusterItemInfoWindowClickListener:OnClusterItemInfoWindowClick]");

            // Items of any other type are dropped without calling the callback.
            if (oBaseClusterItem is BaseClusterItem<T>)
            {
                Logger.Trace("[BaseClusterItemInfoWindowClickListener:OnClusterItemInfoWindowClick] Invoke");

                InfoWindowClicked((BaseClusterItem<T>)oBaseClusterItem);
            }
        }
    }
}
