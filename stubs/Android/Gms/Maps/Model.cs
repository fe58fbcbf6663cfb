// Stand-in for Google Play services (Android.Gms.Maps.Model): not the real SDK; see README.
using System;
using System.Collections.Generic;

namespace Android.Gms.Maps.Model
{
    public partial class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude)
        {
            // As the real class: latitude clamped to [-90, 90], longitude wrapped into [-180, 180).
            Latitude = Math.Max(-90, Math.Min(90, latitude));
            Longitude = longitude >= -180 && longitude < 180 ? longitude : ((longitude - 180) % 360 + 360) % 360 - 180;
        }

        public double Latitude { get; }
        public double Longitude { get; }

        public override bool Equals(object obj) => obj is LatLng other && other.Latitude == Latitude && other.Longitude == Longitude;
        public override int GetHashCode() => HashCode.Combine(Latitude, Longitude);
        public override string ToString() => FormattableString.Invariant($"lat/lng: ({Latitude},{Longitude})");
    }

    public partial class LatLngBounds : Java.Lang.Object
    {
        public LatLngBounds(LatLng southwest, LatLng northeast)
        {
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }

        public LatLng Center => new LatLng((Southwest.Latitude + Northeast.Latitude) / 2, (Southwest.Longitude + Northeast.Longitude) / 2);

        public bool Contains(LatLng point) =>
            point.Latitude >= Southwest.Latitude && point.Latitude <= Northeast.Latitude &&
            point.Longitude >= Southwest.Longitude && point.Longitude <= Northeast.Longitude;

        public partial class Builder : Java.Lang.Object
        {
            readonly List<LatLng> _points = new List<LatLng>();

            public Builder Include(LatLng point)
            {
                _points.Add(point);
                return this;
            }

            public LatLngBounds Build()
            {
                if (_points.Count == 0) throw new InvalidOperationException("no included points");
                double south = 90, north = -90, west = 180, east = -180;
                foreach (var p in _points)
                {
                    south = Math.Min(south, p.Latitude);
                    north = Math.Max(north, p.Latitude);
                    west = Math.Min(west, p.Longitude);
                    east = Math.Max(east, p.Longitude);
                }
                return new LatLngBounds(new LatLng(south, west), new LatLng(north, east));
            }
        }
    }

    public partial class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            Target = target;
            Zoom = zoom;
            Tilt = tilt;
            Bearing = bearing;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
        public float Tilt { get; }
        public float Bearing { get; }
    }

    public partial class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string name) { Name = name; }

        // What the screen shows for the icon: a drawable's name, "bitmap" or "default".
        internal string Name { get; }
    }

    public static partial class BitmapDescriptorFactory
    {
        public const float HueRed = 0f;
        public const float HueOrange = 30f;
        public const float HueYellow = 60f;
        public const float HueGreen = 120f;
        public const float HueCyan = 180f;
        public const float HueAzure = 210f;
        public const float HueBlue = 240f;
        public const float HueViolet = 270f;
        public const float HueMagenta = 300f;
        public const float HueRose = 330f;

        public static BitmapDescriptor DefaultMarker() => new BitmapDescriptor("default");
        public static BitmapDescriptor DefaultMarker(float hue) => new BitmapDescriptor("default " + hue);
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(Android.Host.Device.DrawableName(resourceId));
        public static BitmapDescriptor FromBitmap(Android.Graphics.Bitmap image) => new BitmapDescriptor("bitmap");
    }

    public partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }
        public bool IsVisible { get; private set; } = true;

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions InvokeIcon(BitmapDescriptor icon) { Icon = icon; return this; }
        public MarkerOptions Visible(bool visible) { IsVisible = visible; return this; }
    }

    public partial class Marker : Java.Lang.Object
    {
        readonly GoogleMap _map;

        internal Marker(GoogleMap map, string id, MarkerOptions options)
        {
            _map = map;
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
            Visible = options.IsVisible;
        }

        public string Id { get; }
        public LatLng Position { get; set; }
        public string Title { get; set; }
        public string Snippet { get; set; }
        public bool Visible { get; set; }
        public Java.Lang.Object Tag { get; set; }
        public bool IsInfoWindowShown { get; private set; }
        internal BitmapDescriptor Icon { get; private set; }

        public void SetIcon(BitmapDescriptor icon) { Icon = icon; }
        public void ShowInfoWindow() { _map.ShowInfoWindow(this); }
        public void HideInfoWindow() { IsInfoWindowShown = false; }
        internal void SetInfoWindowShown(bool shown) { IsInfoWindowShown = shown; }
        public void Remove() { _map.RemoveMarker(this); }

        public override bool Equals(object obj) => obj is Marker other && other.Id == Id;
        public override int GetHashCode() => Id.GetHashCode();
    }
}
