using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.App;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Host;
using Android.Widget;
using UtilityLib.Andro;
using UtilityLib.General;
using Xunit;

namespace Tests
{
    // The map rules behind job 8, through vBaseMapObj as vBaseMapSherlock drives it.
    public class MapRulesTests : IDisposable
    {
        // The Device points HOME and the documents folder at its storage: put them back for the
        // other test classes.
        readonly string _oldHome = Environment.GetEnvironmentVariable("HOME");
        readonly string _oldDocuments = Environment.GetEnvironmentVariable("XDG_DOCUMENTS_DIR");

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HOME", _oldHome);
            Environment.SetEnvironmentVariable("XDG_DOCUMENTS_DIR", _oldDocuments);
        }

        static readonly cPinItem Rovereto = new cPinItem { Title = "CR Rovereto", ItemGroup = "EcoCentro", Latitude = 45.8904, Longitude = 11.0402 };
        static readonly cPinItem Trento = new cPinItem { Title = "Sportello Trento", ItemGroup = "uffici", Latitude = 46.0664, Longitude = 11.1257 };
        static readonly cPinItem Arco = new cPinItem { Title = "CR Arco", ItemGroup = "EcoCentro", Latitude = 45.9177, Longitude = 10.8867 };

        static List<cPinItem> Pins() => new List<cPinItem> { Rovereto, Trento, Arco };

        static List<cPinGroupItem> Groups(bool ecoCentri, bool uffici) => new List<cPinGroupItem>
        {
            new cPinGroupItem { Code = "EcoCentro", Title = "CENTRI DI RACCOLTA", Selected = ecoCentri },
            new cPinGroupItem { Code = "uffici", Title = "SPORTELLI", Selected = uffici },
        };

        static Device NewDevice() =>
            new Device(typeof(TelveVex.Andro.MainApplication).Assembly, Path.Combine(Path.GetTempPath(), "maprules-" + Guid.NewGuid().ToString("N")));

        // Builds the map object the way vBaseMapSherlock does and brings it to the resumed state.
        static (vBaseMapObj obj, MapView view) Open(Device device, List<cPinGroupItem> groups, bool nearest, EventHandler click = null)
        {
            var activity = new Activity();
            var obj = new vBaseMapObj(true, activity, activity.Resources, click ?? ((s, e) => { }));
            obj.setZoomWithNearestPin = nearest;
            obj.ShowUserLocation = nearest;
            obj.initLocationZoom = 5;
            obj.SetPins(groups, Pins());
            var view = new MapView(activity);
            obj.onCreateView(view, new ImageButton(activity), null);
            obj.OnActivityCreated();
            obj.OnStart();
            obj.OnResume();
            device.Drain();
            return (obj, view);
        }

        static string Markers(MapView view)
        {
            var sb = new StringBuilder();
            view.RenderExtra(sb, "");
            return sb.ToString();
        }

        [Fact]
        public void OnlyPinsOfSelectedGroupsShow()
        {
            var device = NewDevice();
            var groups = Groups(ecoCentri: true, uffici: false);
            var (obj, view) = Open(device, groups, nearest: false);

            string shown = Markers(view);
            Assert.Contains("CR Rovereto", shown);
            Assert.Contains("CR Arco", shown);
            Assert.DoesNotContain("Sportello Trento", shown);

            // No group list: every pin shows.
            obj.SetPins(null, Pins());
            shown = Markers(view);
            Assert.Contains("CR Rovereto", shown);
            Assert.Contains("Sportello Trento", shown);
        }

        [Fact]
        public void NearestPinCameraCoversUserAndNearestShownPin()
        {
            var device = NewDevice();
            // Near Rovereto; the office in Trento is hidden, so the nearest shown pin is Rovereto.
            device.Touch("location 45.8800 11.0300");
            var (obj, view) = Open(device, Groups(ecoCentri: true, uffici: false), nearest: true);

            GoogleMap map = null;
            view.GetMapAsync(new MapReady(m => map = m));
            device.Drain();

            LatLng target = map.CameraPosition.Target;
            Assert.InRange(target.Latitude, 45.8800, 45.8904);
            Assert.InRange(target.Longitude, 11.0300, 11.0402);
        }

        class MapReady : Java.Lang.Object, IOnMapReadyCallback
        {
            readonly Action<GoogleMap> _ready;
            public MapReady(Action<GoogleMap> ready) { _ready = ready; }
            public void OnMapReady(GoogleMap googleMap) => _ready(googleMap);
        }
    }
}
