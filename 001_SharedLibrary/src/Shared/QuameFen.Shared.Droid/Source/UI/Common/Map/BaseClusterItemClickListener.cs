/*
 * Remembers the last clicked cluster item, so code elsewhere can read Selected after a marker tap
 * instead of handling the click itself.
 */
namespace QuameFen.Shared.Droid.UI.Common.Map
{
    using Android.Gms.Maps.Model;
    using Com.Google.Maps.Android.Clustering;
    using BririDex.Shared.Core.Diagnostics;
    using BririDex.Shared.Core.Utilities;

    public class BaseClusterItemClickListener<T> : Java.Lang.Object, ClusterManager.IOnClusterItemClickListener
    {
        /// <summary>
        /// Stays null until a matching item is clicked, and keeps the earlier item when a later
        /// click is for a different type.
        /// </summary>
        public BaseClusterItem<T> Selected { get; protected set; } = null;

        public BaseClusterItemClickListener()
        {
            Logger.Trace("[BaseClusterItemClickListener:BaseClusterItemClickListener]");
        }

        //
        // ClusterManager.IOnClusterItemClickListener
        //
        public bool OnClusterItemClick(Java.Lang.Object oBaseClusterItem)
        {
            Logger.Trace("[BaseClusterItemClickListener:OnClusterItemClick] oBaseClusterItem=" + StringUtilities.GetProperties(oBaseClusterItem));

            // Objects that are not BaseClusterItem<T> for this T, such as items with another
            // payload type, are ignored.
            if (oBaseClusterItem is BaseClusterItem<T>)
            {
                Logger.Trace("[BaseClusterItemClickListener:OnClusterItemClick] Save");
                this.Selected = (BaseClusterItem<T>)oBaseClusterItem;
            }

            // Return false to allow normal marker action.
            return false;
        }
    }
}
