// Stand-in for Xamarin.Essentials: the platform calls the activities make, the main (UI) thread test, and a geolocation whose position the device sets.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle)
        {
        }

        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults)
        {
        }
    }

    public static class MainThread
    {
        public static bool IsMainThread => Android.App.ActivityHost.IsUiThread;
    }

    public enum GeolocationAccuracy
    {
        Best,
    }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout)
        {
        }
    }

    public class Location
    {
        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public double? Accuracy { get; set; }

        public DateTimeOffset Timestamp { get; set; } = DateTimeOffset.Now;
    }

    /// <summary>The device's position is Current, as the device program sets it (null: no fix).</summary>
    public static class Geolocation
    {
        public static Location Current { get; set; }

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(Current);
    }
}
