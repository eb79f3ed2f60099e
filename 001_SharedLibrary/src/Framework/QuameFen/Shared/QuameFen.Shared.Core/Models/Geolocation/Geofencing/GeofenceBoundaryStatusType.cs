/*
 * Where a position lies relative to a geofence; Inside, not Unknown, is the zero default.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceBoundaryStatusType { Inside, Outside, Unknown, Error };
}
