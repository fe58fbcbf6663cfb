// Stand-in for Google Play services (Android.Gms.Maps.Model): not the real SDK; see README.
using System;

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
            if (northeast.Latitude < southwest.Latitude)
                throw new ArgumentException("southern latitude exceeds northern latitude");
            Southwest = southwest;
            Northeast = northeast;
        }

        public LatLng Southwest { get; }
        public LatLng Northeast { get; }
    }

    public partial class CameraPosition : Java.Lang.Object
    {
        public CameraPosition(LatLng target, float zoom, float tilt, float bearing)
        {
            // Tilt and bearing are dropped here, and a null target or a tilt outside 0 to 90
            // degrees is accepted, while the real CameraPosition keeps both values and throws on
            // those inputs.
            Target = target;
            Zoom = zoom;
        }

        public LatLng Target { get; }
        public float Zoom { get; }
    }

    public partial class BitmapDescriptor : Java.Lang.Object
    {
        internal BitmapDescriptor(string name) { Name = name; }

        // The drawable's name, as the screen shows the marker's icon.
        internal string Name { get; }
    }

    public static partial class BitmapDescriptorFactory
    {
        public static BitmapDescriptor FromResource(int resourceId) => new BitmapDescriptor(Android.Host.Device.DrawableName(resourceId));
    }

    public partial class MarkerOptions : Java.Lang.Object
    {
        public LatLng Position { get; private set; }
        public string Title { get; private set; }
        public string Snippet { get; private set; }
        public BitmapDescriptor Icon { get; private set; }

        public MarkerOptions SetPosition(LatLng position) { Position = position; return this; }
        public MarkerOptions SetTitle(string title) { Title = title; return this; }
        public MarkerOptions SetSnippet(string snippet) { Snippet = snippet; return this; }
        public MarkerOptions SetIcon(BitmapDescriptor icon) { Icon = icon; return this; }
    }

    public partial class Marker : Java.Lang.Object
    {
        internal Marker(string id, MarkerOptions options)
        {
            if (options.Position == null) throw new ArgumentException("no position is set for the marker");
            Id = id;
            Position = options.Position;
            Title = options.Title;
            Snippet = options.Snippet;
            Icon = options.Icon;
        }

        public string Id { get; }
        public LatLng Position { get; }
        public string Title { get; }
        public string Snippet { get; }
        internal BitmapDescriptor Icon { get; }

        public override bool Equals(object obj) => obj is Marker other && other.Id == Id;
        public override int GetHashCode() => Id.GetHashCode();
    }
}
