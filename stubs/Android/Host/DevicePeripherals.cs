// Stand-in for the Android platform (the device's alarms, location, maps and tab touches): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Gms.Maps;
using Android.Locations;
using Android.Views;
using DK.Ostebaronen.Droid.ViewPagerIndicator;

namespace Android.Host
{
    public partial class Device
    {
        internal readonly List<PendingIntent> PendingIntents = new List<PendingIntent>();
        internal readonly List<MapView> Maps = new List<MapView>();
        readonly List<Alarm> _alarms = new List<Alarm>();
        AlarmManager _alarmManager;
        NotificationManager _notificationManager;
        LocationManager _locationManager;
        Location _location;
        bool _locationRead;
        string _androidId;

        internal sealed partial class Alarm
        {
            public long At;
            public PendingIntent Operation;
            public Timer Timer;
        }

        // The system services that live in this part of the stand-in; null for any other name.
        internal Java.Lang.Object PeripheralService(string name)
        {
            switch (name)
            {
                case Context.AlarmService: return _alarmManager ??= new AlarmManager();
                case Context.NotificationService: return _notificationManager ??= new NotificationManager();
                case Context.LocationService: return _locationManager ??= new LocationManager();
                default: return null;
            }
        }

        // Alarms in the order they are due; the `alarms` and `fire` touches number them so.
        List<Alarm> AlarmsByTime => _alarms.OrderBy(a => a.At).ToList();

        internal void AddAlarm(long triggerAtMillis, PendingIntent operation)
        {
            var alarm = new Alarm { At = triggerAtMillis, Operation = operation };
            _alarms.Add(alarm);
            ArmAlarm(alarm);
        }

        internal void RemoveAlarms(PendingIntent operation)
        {
            foreach (var alarm in _alarms.Where(a => a.Operation == operation).ToList())
            {
                alarm.Timer?.Dispose();
                _alarms.Remove(alarm);
            }
        }

        // When the alarm is due, its delivery is put on the UI queue.
        void ArmAlarm(Alarm alarm)
        {
            long wait = alarm.At - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            long step = Math.Max(0, Math.Min(wait, int.MaxValue));
            alarm.Timer?.Dispose();
            alarm.Timer = new Timer(_ => Post(() =>
            {
                if (!_alarms.Contains(alarm)) return;
                if (alarm.At > DateTimeOffset.UtcNow.ToUnixTimeMilliseconds()) ArmAlarm(alarm);
                else Deliver(alarm);
            }), null, step, Timeout.Infinite);
        }

        void Deliver(Alarm alarm)
        {
            alarm.Timer?.Dispose();
            _alarms.Remove(alarm);
            alarm.Operation.Send();
        }

        // The device's location (the launcher's `location` touch); kept in the storage folder.
        internal Location DeviceLocation
        {
            get
            {
                if (!_locationRead)
                {
                    _locationRead = true;
                    string file = Path.Combine(StorageDir, "location");
                    if (File.Exists(file))
                    {
                        var parts = File.ReadAllText(file).Split(' ');
                        // Unlike a fix from Android's location service, this Location has only its
                        // provider, latitude and longitude set; a real fix also carries a time and
                        // an accuracy.
                        _location = new Location(LocationManager.GpsProvider)
                        {
                            Latitude = double.Parse(parts[0], CultureInfo.InvariantCulture),
                            Longitude = double.Parse(parts[1], CultureInfo.InvariantCulture),
                        };
                    }
                }
                return _location;
            }
            set
            {
                _location = value;
                _locationRead = true;
                File.WriteAllText(Path.Combine(StorageDir, "location"),
                    value.Latitude.ToString(CultureInfo.InvariantCulture) + " " + value.Longitude.ToString(CultureInfo.InvariantCulture));
            }
        }

        // Settings.Secure.AndroidId: made once for the device and kept in its storage folder.
        internal string AndroidId
        {
            get
            {
                if (_androidId != null) return _androidId;
                string file = Path.Combine(StorageDir, "android_id");
                if (!File.Exists(file))
                    File.WriteAllText(file, Convert.ToHexString(BitConverter.GetBytes(Random.Shared.NextInt64())).ToLowerInvariant());
                return _androidId = File.ReadAllText(file).Trim();
            }
        }

        // The launcher's touches: tab <n>, marker <n>, info <n>, alarms, fire <n>, location <lat> <lon>.
        public bool TouchPeripheral(string verb, string[] args)
        {
            switch (verb)
            {
                case "tab":
                {
                    var indicator = ShownViews<TabPageIndicator>().FirstOrDefault();
                    if (indicator == null) throw new ArgumentException("no tabs on the screen");
                    int n = PeripheralNumber(args, "tab <n>");
                    if (n < 0 || n >= indicator.TabCount) throw new ArgumentException("no tab " + n);
                    indicator.SetCurrentItem(n);
                    return true;
                }
                case "marker":
                case "info":
                {
                    var map = ShownViews<MapView>().Select(v => v.Map).FirstOrDefault(m => m != null);
                    if (map == null) throw new ArgumentException("no map on the screen");
                    int n = PeripheralNumber(args, verb + " <n>");
                    if (n < 0 || n >= map.Markers.Count) throw new ArgumentException("no marker " + n);
                    var marker = map.Markers[n];
                    // The info window can be touched once the marker's touch has opened it.
                    map.PressMarker(marker);
                    if (verb == "info") map.PressInfoWindow(marker);
                    return true;
                }
                case "alarms":
                {
                    var alarms = AlarmsByTime;
                    if (alarms.Count == 0) Report("alarms: none");
                    for (int i = 0; i < alarms.Count; i++)
                    {
                        // To the nearest minute: the app measures the delay on two clocks read apart.
                        var when = DateTimeOffset.FromUnixTimeMilliseconds((alarms[i].At + 30000) / 60000 * 60000).LocalDateTime;
                        var intent = alarms[i].Operation.Intent;
                        Report("alarm " + i + ": " + when.ToString("dd/MM/yyyy HH:mm") + " " + intent.ComponentType?.Name
                            + " code " + alarms[i].Operation.RequestCode + " " + intent.Describe());
                    }
                    return true;
                }
                case "fire":
                {
                    var alarms = AlarmsByTime;
                    int n = PeripheralNumber(args, "fire <n>");
                    if (n < 0 || n >= alarms.Count) throw new ArgumentException("no alarm " + n);
                    Deliver(alarms[n]);
                    return true;
                }
                case "location":
                {
                    if (args.Length < 2
                        || !double.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out double lat)
                        || !double.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double lon))
                        throw new ArgumentException("location <lat> <lon> (e.g. location 45.07 11.79)");
                    DeviceLocation = new Location(LocationManager.GpsProvider) { Latitude = lat, Longitude = lon };
                    foreach (var view in Maps.Where(v => v.Resumed).ToList())
                        view.Map.LocationChanged(DeviceLocation);
                    return true;
                }
                default:
                    return false;
            }
        }

        static int PeripheralNumber(string[] args, string usage)
        {
            if (args.Length < 1 || !int.TryParse(args[0], out int n)) throw new ArgumentException(usage);
            return n;
        }

        // The views of that type that are shown on the screen, in tree order.
        List<T> ShownViews<T>() where T : View
        {
            var found = new List<T>();
            foreach (var root in TouchRoots()) CollectShown(root, found);
            return found;
        }

        static void CollectShown<T>(View view, List<T> found) where T : View
        {
            if (view == null || view.Visibility != ViewStates.Visible) return;
            if (view is T match) found.Add(match);
            if (view is ViewGroup group)
                foreach (var child in group.VisibleChildren().ToList()) CollectShown(child, found);
        }
    }
}
