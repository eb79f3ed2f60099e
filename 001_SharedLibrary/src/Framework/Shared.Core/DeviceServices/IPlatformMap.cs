/*
 * Platform hook that shows a map or starts navigation, either to a latitude and longitude given as
 * strings or to a street address with city, state and ZIP.
 */
namespace BririDex.Shared.Core.DeviceServices
{
    public interface IPlatformMap
    {
        bool ShowMap(string sLatitude, string sLongitude);
        bool ShowMap(string sStreet, string sCity, string sState, string sZIP);

        bool ShowNavigation(string sLatitude, string sLongitude);
        bool ShowNavigation(string sStreet, string sCity, string sState, string sZIP);
    }
}
