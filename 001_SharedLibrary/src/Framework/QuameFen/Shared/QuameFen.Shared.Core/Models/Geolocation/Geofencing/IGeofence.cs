/*
 * A named geofence that reports whether it is valid and asynchronously checks a geolocation
 * position, returning an activity status.
 */
using BririDex.Shared.Core.Geolocation;
using System.Threading.Tasks;

namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public interface IGeofence
    {
        // Properties
        string Name { get; }
        bool IsValid { get; }

        // Methods
        Task<GeofenceActivityStatusType> CheckPosition(IGeolocationPosition oPosition);
    }
}
