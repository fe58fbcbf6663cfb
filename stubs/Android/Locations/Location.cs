// Stand-in for the Android platform (Android.Locations): not the real SDK; the location is a setting of the device. See README.
using Android.Host;

namespace Android.Locations
{
    public partial class Location : Java.Lang.Object
    {
        public Location(string provider) { }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public partial class LocationManager : Java.Lang.Object
    {
        public const string GpsProvider = "gps";

        internal LocationManager() { }

        // The device's GPS is on when it has a location (the launcher's `location` touch).
        public bool IsProviderEnabled(string provider) => provider == GpsProvider && Device.Current.DeviceLocation != null;
    }
}
