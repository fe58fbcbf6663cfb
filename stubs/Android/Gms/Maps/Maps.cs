// Stand-in for Google Play services (Android.Gms.Maps): not the real SDK; the map keeps its markers and camera as text. See README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Android.Content;
using Android.Gms.Maps.Model;
using Android.Host;
using Android.Locations;
using Android.OS;
using Android.Util;

namespace Android.Gms.Maps
{
    public partial interface IOnMapReadyCallback : Android.Runtime.IJavaObject
    {
        void OnMapReady(GoogleMap googleMap);
    }

    public static partial class MapsInitializer
    {
        /// <summary>
        /// Does nothing in this stub; the real MapsInitializer.Initialize readies the Maps SDK
        /// classes, such as CameraUpdateFactory and BitmapDescriptorFactory, for use.
        /// </summary>
        public static void Initialize(Context context) { }
    }

    // A camera move; Apply gives the camera after it on the map.
    public partial class CameraUpdate : Java.Lang.Object
    {
        readonly Func<GoogleMap, CameraPosition> _apply;

        internal CameraUpdate(Func<GoogleMap, CameraPosition> apply) { _apply = apply; }

        internal CameraPosition Apply(GoogleMap map) => _apply(map);
    }

    public static partial class CameraUpdateFactory
    {
        public static CameraUpdate NewLatLngZoom(LatLng latLng, float zoom) =>
            new CameraUpdate(map => new CameraPosition(latLng, GoogleMap.ClampZoom(zoom), 0, 0));

        // The camera that shows the whole area on the map view, with padding pixels left at
        // each side (Web Mercator, 256 dp tiles, as the real map).
        public static CameraUpdate NewLatLngBounds(LatLngBounds bounds, int padding) =>
            new CameraUpdate(map =>
            {
                double lSouth = MercatorY(bounds.Southwest.Latitude), lNorth = MercatorY(bounds.Northeast.Latitude);
                double lLonSpan = bounds.Northeast.Longitude - bounds.Southwest.Longitude;
                if (lLonSpan < 0) lLonSpan += 360;
                double lLonCenter = bounds.Southwest.Longitude + lLonSpan / 2;
                double lLatCenter = Math.Atan(Math.Sinh((lSouth + lNorth) / 2)) * 180 / Math.PI;
                double lTile = 256 * map.Density;
                double lZoomX = Math.Log2((map.WidthPixels - 2 * padding) / (lTile * lLonSpan / 360));
                double lZoomY = Math.Log2((map.HeightPixels - 2 * padding) / (lTile * (lNorth - lSouth) / (2 * Math.PI)));
                float lZoom = GoogleMap.ClampZoom((float)Math.Min(lZoomX, lZoomY));
                return new CameraPosition(new LatLng(lLatCenter, lLonCenter), lZoom, 0, 0);
            });

        static double MercatorY(double latitude)
        {
            double lRad = latitude * Math.PI / 180;
            return Math.Log(Math.Tan(Math.PI / 4 + lRad / 2));
        }
    }

    public partial class GoogleMap : Java.Lang.Object
    {
        /// <summary>
        /// Every camera here gets this one fixed zoom range, whereas on a real map the maximum zoom
        /// level depends on the map type and the place shown.
        /// </summary>
        internal const float MinZoom = 2f, MaxZoom = 21f;

        readonly MapView _view;
        readonly List<Marker> _markers = new List<Marker>();
        int _nextMarkerId;
        bool _myLocationEnabled;

        internal GoogleMap(MapView view)
        {
            _view = view;
            CameraPosition = new CameraPosition(new LatLng(0, 0), MinZoom, 0, 0);
        }

        public CameraPosition CameraPosition { get; private set; }

        public event EventHandler<InfoWindowClickEventArgs> InfoWindowClick;
        public event EventHandler<MyLocationChangeEventArgs> MyLocationChange;

        // The my-location layer: it shows the device's location and reports it, once it is known,
        // through MyLocationChange.
        public bool MyLocationEnabled
        {
            get => _myLocationEnabled;
            set
            {
                // No location permission is checked here; the real setter throws a
                // SecurityException when location permission has not been granted.
                _myLocationEnabled = value;
                if (value && Device.Current.DeviceLocation != null)
                    Device.Current.Post(() => LocationChanged(Device.Current.DeviceLocation));
            }
        }

        public Location MyLocation => _myLocationEnabled ? Device.Current.DeviceLocation : null;

        public Marker AddMarker(MarkerOptions options)
        {
            var lMarker = new Marker("m" + _nextMarkerId++, options);
            _markers.Add(lMarker);
            return lMarker;
        }

        public void Clear()
        {
            _markers.Clear();
            InfoWindowMarker = null;
        }

        public void MoveCamera(CameraUpdate update) => CameraPosition = update.Apply(this);

        // The animation ends where MoveCamera would put the camera.
        public void AnimateCamera(CameraUpdate update) => CameraPosition = update.Apply(this);

        internal static float ClampZoom(float zoom) => Math.Max(MinZoom, Math.Min(MaxZoom, zoom));

        internal float Density => _view.Context?.Resources?.DisplayMetrics?.Density ?? 2f;
        /// <summary>
        /// The whole screen stands in for the map view's size here, so NewLatLngBounds fits the
        /// area to the screen; the real map uses the laid-out size of its view.
        /// </summary>
        internal int WidthPixels => DisplayMetrics.ScreenWidth;
        internal int HeightPixels => DisplayMetrics.ScreenHeight;

        internal IReadOnlyList<Marker> Markers => _markers;
        internal Marker InfoWindowMarker { get; private set; }

        // A touch on a marker: the camera centres on it and its info window opens.
        internal void PressMarker(Marker marker)
        {
            CameraPosition = new CameraPosition(marker.Position, CameraPosition.Zoom, 0, 0);
            InfoWindowMarker = marker;
        }

        internal void PressInfoWindow(Marker marker)
        {
            InfoWindowClick?.Invoke(this, new InfoWindowClickEventArgs(marker));
        }

        internal void LocationChanged(Location location)
        {
            if (_myLocationEnabled && location != null)
                MyLocationChange?.Invoke(this, new MyLocationChangeEventArgs(location));
        }

        internal void Render(StringBuilder sb, string indent)
        {
            var lInv = CultureInfo.InvariantCulture;
            var lTarget = CameraPosition.Target;
            sb.Append(indent).AppendLine(string.Format(lInv, "camera: {0:0.00000}, {1:0.00000} zoom {2:0.0}", lTarget.Latitude, lTarget.Longitude, CameraPosition.Zoom));
            if (MyLocation != null)
                sb.Append(indent).AppendLine(string.Format(lInv, "my location: {0:0.00000}, {1:0.00000}", MyLocation.Latitude, MyLocation.Longitude));
            for (int i = 0; i < _markers.Count; i++)
            {
                var lMarker = _markers[i];
                sb.Append(indent).Append("marker ").Append(i).Append(": ").Append(lMarker.Title);
                if (!string.IsNullOrEmpty(lMarker.Snippet)) sb.Append(" | ").Append(lMarker.Snippet.Replace("\r", "").Replace("\n", "\\n"));
                if (lMarker.Icon != null) sb.Append(" [").Append(lMarker.Icon.Name).Append(']');
                if (lMarker.Equals(InfoWindowMarker)) sb.Append(" (info window open)");
                sb.AppendLine();
            }
        }

        public partial class InfoWindowClickEventArgs : EventArgs
        {
            public InfoWindowClickEventArgs(Marker marker) { Marker = marker; }
            public Marker Marker { get; }
        }

        public partial class MyLocationChangeEventArgs : EventArgs
        {
            public MyLocationChangeEventArgs(Location location) { Location = location; }
            public Location Location { get; }
        }
    }

    public partial class MapView : Android.Widget.FrameLayout
    {
        GoogleMap _map;

        public MapView(Context context) : base(context) { }
        public MapView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        internal GoogleMap Map => _map;
        internal bool Resumed { get; private set; }

        public void OnCreate(Bundle savedInstanceState)
        {
            if (_map == null)
            {
                _map = new GoogleMap(this);
                Device.Current.Maps.Add(this);
            }
        }

        /// <summary>
        /// OnStart, OnStop and OnLowMemory do nothing here, while the real MapView acts on each of
        /// them as its host forwards them.
        /// </summary>
        public void OnStart() { }
        public void OnResume() { Resumed = true; }
        public void OnPause() { Resumed = false; }
        public void OnStop() { }
        public void OnLowMemory() { }

        // The device no longer holds a destroyed map view.
        public void OnDestroy() { Device.Current.Maps.Remove(this); }

        // The map is handed over later from the UI queue, as on Android.
        public void GetMapAsync(IOnMapReadyCallback callback)
        {
            if (_map == null) throw new InvalidOperationException("MapView.OnCreate must be called before GetMapAsync");
            Device.Current.Post(() => callback.OnMapReady(_map));
        }

        public override void RenderExtra(StringBuilder sb, string indent)
        {
            _map?.Render(sb, indent);
        }
    }
}
