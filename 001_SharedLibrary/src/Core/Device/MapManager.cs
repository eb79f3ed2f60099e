/*
 * Hands map and navigation requests to a platform map service looked up in the TinyIoC container,
 * either by latitude and longitude strings or by street, city, state and ZIP. Each of the four
 * methods resolves the service again on every call, so an implementation must be registered before
 * the first call and can be replaced between calls. The class keeps no state of its own. Every
 * outcome, including a missing service or an exception, comes back as a bool and is written to the
 * trace log.
 */
using BririDex.Shared.Core.Diagnostics;

using TinyIoC;

namespace BririDex.Shared.Core.DeviceServices
{
    /// <summary>
    /// Only the two ShowMap overloads are virtual, so a subclass can replace map display but not
    /// navigation.
    /// </summary>
    public class MapManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MapManager"/> class.
        /// </summary>
        public MapManager()
        {
            Logger.Trace("[MapManager:MapManager]");
        }

        /// <summary>
        /// Shows the map.
        /// </summary>
        /// <param name="sLatitude">The s latitude.</param>
        /// <param name="sLongitude">The s longitude.</param>
        /// <returns></returns>
        public virtual bool ShowMap(string sLatitude, string sLongitude)
        {
            // Starts false so that a null service and a thrown exception both end as a false
            // result without a separate branch.
            bool                                    bSuccess            = false;

            try
            {
                // Resolving inside the try means that if the container throws, for example when
                // nothing is registered, the exception is caught here and never reaches the
                // caller.
                IPlatformMap                        oPlatformNativeMap = TinyIoCContainer.Current.Resolve<IPlatformMap>();
                if (oPlatformNativeMap != null)
                {
                    // Coordinates pass through as raw strings; this method neither parses nor
                    // checks them.
                    bSuccess                        = oPlatformNativeMap.ShowMap(sLatitude, sLongitude);
                }
            }
            catch (System.Exception e)
            {
                // The ":1" tag separates this overload's log lines from the address overload,
                // which logs with ":2".
                Logger.Trace("[MapManager:ShowMap:1] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[MapManager:ShowMap:1] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Shows the map.
        /// </summary>
        /// <param name="sStreet">The s street.</param>
        /// <param name="sCity">The s city.</param>
        /// <param name="sState">State of the s.</param>
        /// <param name="sZIP">The s zip.</param>
        /// <returns></returns>
        public virtual bool ShowMap(string sStreet, string sCity, string sState, string sZIP)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformMap                        oPlatformNativeMap = TinyIoCContainer.Current.Resolve<IPlatformMap>();
                if (oPlatformNativeMap != null)
                {
                    // Address parts are forwarded in street, city, state, ZIP order, so the
                    // platform method's parameters must follow the same order.
                    bSuccess                        = oPlatformNativeMap.ShowMap(sStreet, sCity, sState, sZIP);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[MapManager:ShowMap:2] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[MapManager:ShowMap:2] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Shows the navigation.
        /// </summary>
        /// <param name="sLatitude">The s latitude.</param>
        /// <param name="sLongitude">The s longitude.</param>
        /// <returns></returns>
        public bool ShowNavigation(string sLatitude, string sLongitude)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformMap                        oPlatformNativeMap = TinyIoCContainer.Current.Resolve<IPlatformMap>();
                if (oPlatformNativeMap != null)
                {
                    // The result is true only when the platform service itself returns true; a
                    // null service or an exception leaves it false.
                    bSuccess                        = oPlatformNativeMap.ShowNavigation(sLatitude, sLongitude);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[MapManager:ShowNavigation:1] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[MapManager:ShowNavigation:1] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }

        /// <summary>
        /// Shows the navigation.
        /// </summary>
        /// <param name="sStreet">The s street.</param>
        /// <param name="sCity">The s city.</param>
        /// <param name="sState">State of the s.</param>
        /// <param name="sZIP">The s zip.</param>
        /// <returns></returns>
        public bool ShowNavigation(string sStreet, string sCity, string sState, string sZIP)
        {
            bool                                    bSuccess            = false;

            try
            {
                IPlatformMap                        oPlatformNativeMap = TinyIoCContainer.Current.Resolve<IPlatformMap>();
                if (oPlatformNativeMap != null)
                {
                    // Mirrors the address form of ShowMap but calls the navigation entry point
                    // instead.
                    bSuccess                        = oPlatformNativeMap.ShowNavigation(sStreet, sCity, sState, sZIP);
                }
            }
            catch (System.Exception e)
            {
                Logger.Trace("[MapManager:ShowNavigation:2] EXCEPTION E=" + e.ToString());
            }

            Logger.Trace("[MapManager:ShowNavigation:2] bSuccess=" + bSuccess.ToString());
            return bSuccess;
        }
    }
}
