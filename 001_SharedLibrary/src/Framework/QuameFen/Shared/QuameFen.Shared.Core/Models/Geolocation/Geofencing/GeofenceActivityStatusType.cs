namespace QuameFen.Shared.Core.Models.Geolocation.Geofencing
{
    public enum GeofenceActivityStatusType { Active, Complete, Error };
}
