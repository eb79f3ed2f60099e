// Stand-in for Google Play services Maps (Android.Gms.Maps) and the Maps utility clustering (Com.Google.Maps.Android.Clustering): a plain map that holds its markers, camera and listeners.
using System.Collections.Generic;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Gms.Maps
{
    public interface IOnMapReadyCallback
    {
        void OnMapReady(GoogleMap googleMap);
    }

    /// <summary>What the map shows: its markers and camera position; the listeners set on it.</summary>
    public class GoogleMap : Java.Lang.Object
    {
        public List<Marker> Markers { get; } = new List<Marker>();

        public CameraPosition CameraPosition { get; private set; }

        public bool MyLocationEnabled { get; set; }

        public UiSettings UiSettings { get; } = new UiSettings();

        public IInfoWindowAdapter InfoWindowAdapter { get; private set; }

        public IOnMarkerClickListener MarkerClickListener { get; private set; }

        public IOnInfoWindowClickListener InfoWindowClickListener { get; private set; }

        public void Clear() => Markers.Clear();

        /// <summary>
        /// Unlike the Maps API, which animates the camera over time, this stub sets the new
        /// position at once.
        /// </summary>
        public void AnimateCamera(CameraUpdate update) => CameraPosition = update.Position;

        /// <summary>
        /// This stub ignores the listener, so no camera change ever reaches it. The Maps API calls
        /// it after the camera moves.
        /// </summary>
        public void SetOnCameraChangeListener(IOnCameraChangeListener listener)
        {
        }

        public void SetOnMarkerClickListener(IOnMarkerClickListener listener) => MarkerClickListener = listener;

        public void SetInfoWindowAdapter(IInfoWindowAdapter adapter) => InfoWindowAdapter = adapter;

        public void SetOnInfoWindowClickListener(IOnInfoWindowClickListener listener) => InfoWindowClickListener = listener;

        public interface IInfoWindowAdapter
        {
            View GetInfoContents(Marker marker);

            View GetInfoWindow(Marker marker);
        }

        public interface IOnCameraChangeListener
        {
        }

        public interface IOnMarkerClickListener
        {
            bool OnMarkerClick(Marker marker);
        }

        public interface IOnInfoWindowClickListener
        {
            void OnInfoWindowClick(Marker marker);
        }
    }

    public class UiSettings : Java.Lang.Object
    {
        public bool MapToolbarEnabled { get; set; }

        public bool ZoomControlsEnabled { get; set; }
    }

    public class CameraUpdate : Java.Lang.Object
    {
        internal CameraUpdate(CameraPosition position)
        {
            Position = position;
        }

        internal CameraPosition Position { get; }
    }

    public static class CameraUpdateFactory
    {
        public static CameraUpdate NewCameraPosition(CameraPosition cameraPosition) => new CameraUpdate(cameraPosition);
    }

    /// <summary>The view of a map fragment: the map it shows.</summary>
    public class MapView : FrameLayout
    {
        public MapView(Content.Context context) : base(context)
        {
        }

        public GoogleMap Map { get; } = new GoogleMap();
    }

    /// <summary>Its view is a MapView; GetMapAsync hands its map over on the UI thread.</summary>
    public class SupportMapFragment : Support.V4.App.Fragment
    {
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => new MapView(Activity);

        public void GetMapAsync(IOnMapReadyCallback callback) => App.ActivityHost.Post(() => callback.OnMapReady(((MapView)View).Map));
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        /// <summary>
        /// This stub keeps the values as given. The Maps API clamps latitude to -90..90 and wraps
        /// longitude into -180..180.
        /// </summary>
        public LatLng(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; }

        public double Longitude { get; }

        public override string ToString() => $"({Latitude}, {Longitude})";
    }

    public class Marker : Java.Lang.Object
    {
        public Marker(LatLng position)
        {
            Position = position;
        }

        public LatLng Position { get; }
    }

    public class CameraPosition : Java.Lang.Object
    {
        private CameraPosition(LatLng target, float zoom)
        {
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }

        public float Zoom { get; }

        public class Builder : Java.Lang.Object
        {
            private LatLng m_oTarget;
            private float m_fZoom;

            public Builder Target(LatLng location)
            {
                m_oTarget = location;
                return this;
            }

            public Builder Zoom(float zoom)
            {
                m_fZoom = zoom;
                return this;
            }

            public CameraPosition Build() => new CameraPosition(m_oTarget, m_fZoom);
        }
    }
}

namespace Com.Google.Maps.Android.Clustering
{
    using global::Android.Content;
    using global::Android.Gms.Maps;

    public interface IClusterItem
    {
        LatLng Position { get; }
    }

    /// <summary>Puts a marker on the map for each item; a marker click or info-window click goes to the item's listener.</summary>
    public class ClusterManager : Java.Lang.Object, GoogleMap.IOnCameraChangeListener, GoogleMap.IOnMarkerClickListener, GoogleMap.IOnInfoWindowClickListener
    {
        private readonly GoogleMap m_oMap;
        private readonly Dictionary<Marker, IClusterItem> m_oItems = new Dictionary<Marker, IClusterItem>();
        private IOnClusterItemClickListener m_oItemClick;
        private IOnClusterItemInfoWindowClickListener m_oInfoWindowClick;

        public ClusterManager(Context context, GoogleMap map)
        {
            m_oMap = map;
        }

        public MarkerManager MarkerManager { get; } = new MarkerManager();

        public MarkerManager.Collection MarkerCollection => MarkerManager.Markers;

        /// <summary>
        /// Each item gets its own marker on the map at once here. The clustering utility groups
        /// nearby items and renders them only after its Cluster call.
        /// </summary>
        public void AddItem(IClusterItem item)
        {
            var oMarker = new Marker(item.Position);
            m_oItems[oMarker] = item;
            m_oMap.Markers.Add(oMarker);
        }

        public void SetOnClusterItemClickListener(IOnClusterItemClickListener listener) => m_oItemClick = listener;

        public void SetOnClusterItemInfoWindowClickListener(IOnClusterItemInfoWindowClickListener listener) => m_oInfoWindowClick = listener;

        public bool OnMarkerClick(Marker marker) => m_oItems.TryGetValue(marker, out IClusterItem oItem) && (m_oItemClick?.OnClusterItemClick((Java.Lang.Object)oItem) ?? false);

        public void OnInfoWindowClick(Marker marker)
        {
            if (m_oItems.TryGetValue(marker, out IClusterItem oItem))
            {
                m_oInfoWindowClick?.OnClusterItemInfoWindowClick((Java.Lang.Object)oItem);
            }
        }

        public interface IOnClusterItemClickListener
        {
            bool OnClusterItemClick(Java.Lang.Object item);
        }

        public interface IOnClusterItemInfoWindowClickListener
        {
            void OnClusterItemInfoWindowClick(Java.Lang.Object item);
        }
    }

    /// <summary>The map's info-window adapter: asks the marker collection's adapter.</summary>
    public class MarkerManager : Java.Lang.Object, GoogleMap.IInfoWindowAdapter
    {
        internal Collection Markers { get; } = new Collection();

        /// <summary>
        /// The clustering utility asks the adapter of the collection that holds the marker. Here
        /// the one collection's adapter answers for any marker, even one not added through it.
        /// </summary>
        public View GetInfoContents(Marker marker) => Markers.Adapter?.GetInfoContents(marker);

        public View GetInfoWindow(Marker marker) => Markers.Adapter?.GetInfoWindow(marker);

        public class Collection : Java.Lang.Object
        {
            internal GoogleMap.IInfoWindowAdapter Adapter { get; private set; }

            public void SetOnInfoWindowAdapter(GoogleMap.IInfoWindowAdapter adapter) => Adapter = adapter;
        }
    }
}
