/*
 * Wraps a payload of type T with its map coordinates, so a clustering manager can place it through
 * IClusterItem while Item keeps the app's own object.
 */
using Android.Gms.Maps.Model;
using Com.Google.Maps.Android.Clustering;
using BririDex.Shared.Core.Diagnostics;

namespace QuameFen.Shared.Droid.UI.Common.Map
{
    public class BaseClusterItem<T> : Java.Lang.Object, IClusterItem
    {
        public T Item { get; set; }

        public LatLng Position { get; protected set; }

        public BaseClusterItem(T oItem, LatLng oPosition)
        {
            Logger.Trace("[BaseClusterItem:BaseClusterItem]");

            Item = oItem;
            this.Position = oPosition;
        }
        
        /// <summary>
        /// Builds the LatLng from raw degrees and hands it to the other constructor.
        /// </summary>
        public BaseClusterItem(T oItem, double dLatitude, double dLongitude) : this(oItem, new LatLng(dLatitude, dLongitude))
        {
            // Do nothing!
        }
    }
}
