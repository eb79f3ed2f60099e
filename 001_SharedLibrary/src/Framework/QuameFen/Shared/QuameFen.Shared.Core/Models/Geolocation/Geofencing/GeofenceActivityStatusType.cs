/*
 * Progress states of a geofence activity; NotStarted is zero, so it is the default.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceActivityStatusType { NotStarted, Active, Complete, Error };
}
