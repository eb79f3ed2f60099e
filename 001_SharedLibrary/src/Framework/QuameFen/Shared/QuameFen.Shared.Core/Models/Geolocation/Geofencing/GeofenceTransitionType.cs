/*
 * Transition stages for a geofence; WaitingForEntry is zero, so it is the default stage.
 */
namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceTransitionType { WaitingForEntry, WaitingForExit, Complete };
}
