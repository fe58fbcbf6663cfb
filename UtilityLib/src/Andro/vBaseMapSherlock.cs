/*
 * Hosts a map inside an AndroidX fragment by delegating to a vBaseMapObj. Settings and pins given
 * before the fragment is created are kept in fields and copied into the map object in OnCreate;
 * after that, lifecycle and menu callbacks are forwarded to it. Calls that need the map object do
 * nothing before OnCreate, except SetPins, whose lists are kept and applied then. The MapView
 * itself receives only the destroy and low-memory calls directly.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Gms.Maps.Model;
using Android.Gms.Maps;
using Android.Media;
using UtilityLib.General;
using Android.Content;
using AndroidX.Fragment.App;
using Android.Views;
using Android.Widget;

namespace UtilityLib.Andro
{
    public class vBaseMapSherlock : AndroidX.Fragment.App.Fragment
    {

        private MapView _mapView;
        private ImageButton _btnFiltri;
        private List<cPinGroupItem> _lstPinGroups;
        private List<cPinItem> _lstPinItems;

        /// <summary>
        /// Starts as a handler that does nothing, so a map built without initMap still gets a
        /// non-null handler.
        /// </summary>
        private EventHandler _annotationClicked = (a, b) => { };
        private bool _showUserLocation;
        private bool _showFilter;
        private vBaseMapObj _baseMap;
        private PointD? _initLoacation;
        /// <summary>
        /// The zoom used when initMap is never called; initMap always overwrites it.
        /// </summary>
        private float _initLoacationZoom = 11;

        private bool _setZoomWithNearestPin;
        /// <summary>
        /// Stored for OnCreate and also pushed into the map object if it already exists, so it can
        /// be set before or after creation.
        /// </summary>
        public bool setZoomWithNearestPin
        {
            set
            {
                _setZoomWithNearestPin = value;
                if (_baseMap != null) _baseMap.setZoomWithNearestPin = value;
            }
            get { return _setZoomWithNearestPin; }
        }

        /// <summary>
        /// Android recreates fragments through this constructor, and that path keeps the field
        /// defaults unless initMap runs before OnCreate.
        /// </summary>
        public vBaseMapSherlock() : base()
        {

        }
        public vBaseMapSherlock(bool showFilter, bool showUserLocation, EventHandler aAnnotationClicked, PointD? aInitLocation, float aInitLoacationZoom) : this()
        {
            initMap(showFilter, showUserLocation, aAnnotationClicked, aInitLocation, aInitLoacationZoom);
        }
        public void initMap(bool showFilter, bool showUserLocation, EventHandler aAnnotationClicked, PointD? aInitLocation, float aInitLoacationZoom)
        {
            // The given zoom is used only with a start location; without one the zoom is 5, so
            // initMap(..., null, 14) ends with 5.
            if (aInitLocation.HasValue)
                _initLoacationZoom = aInitLoacationZoom;
            else
                _initLoacationZoom = 5;
            _showFilter = showFilter;
            _showUserLocation = showUserLocation;
            _annotationClicked = aAnnotationClicked;
            _initLoacation = aInitLocation;
        }
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Activity and Resources are available here, so the map object is built now and then
            // given the values stored earlier.
            this._baseMap = new vBaseMapObj(true, Activity, Resources, _annotationClicked);
            this._baseMap.setZoomWithNearestPin = setZoomWithNearestPin;
            this._baseMap.ShowFilter = _showFilter;
            this._baseMap.ShowUserLocation = _showUserLocation;
            this._baseMap.initLocationZoom = _initLoacationZoom;
            if (_initLoacation.HasValue)
                this._baseMap.initLoacation = _initLoacation;
            // Pins set before creation are applied now, and either list alone is enough.
            if (_lstPinGroups != null || _lstPinItems != null)
                _baseMap.SetPins(_lstPinGroups, _lstPinItems);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View v = inflater.Inflate(Resource.Layout.lBaseMap, container, false);
            // Required so that the options-menu callbacks below reach this fragment.
            this.HasOptionsMenu = true;

            // Only the first view creation initializes the map object; later recreations of the
            // view skip onCreateView.
            bool creating = _mapView == null;
            _mapView = ViewGroupUtils.SetOrReplaceView<MapView>(v.FindViewById<MapView>(Resource.Id.mapView), _mapView);
            _btnFiltri = ViewGroupUtils.SetOrReplaceView<ImageButton>(v.FindViewById<ImageButton>(Resource.Id.btnFiltri), _btnFiltri);
            if (creating)
                _baseMap.onCreateView(_mapView, _btnFiltri, savedInstanceState);
            return v;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            base.OnActivityCreated(savedInstanceState);
            this._baseMap.OnActivityCreated();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // The map object adds its menu items before the base call.
            _baseMap.OnCreateOptionsMenu(null, menu);
            base.OnCreateOptionsMenu(menu, inflater);
        }


        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The result comes from the map object alone; base is never consulted.
            return _baseMap.OnOptionsItemSelected(null, item);
        }

        public override void OnResume()
        {
            base.OnResume();
            // _baseMap is null until OnCreate, so every forwarder checks it first.
            if (_baseMap != null)
            {
                _baseMap.OnResume();
                Console.WriteLine("Mappa OnResume");
            }
        }
        public override void OnPause()
        {
            // Base runs first, then the map object is paused.
            base.OnPause();
            if (_baseMap != null)
            {
                _baseMap.OnPause();
                Console.WriteLine("Mappa OnPause");
            }
        }
        public override void OnStart()
        {
            base.OnStart();
            if (_baseMap != null)
            {
                _baseMap.OnStart();
                Console.WriteLine("Mappa OnStart");
            }
        }
        public override void OnStop()
        {
            base.OnStop();
            if (_baseMap != null)
            {
                _baseMap.OnStop();
                Console.WriteLine("Mappa OnStop");
            }
        }
        /// <summary>
        /// The map view is created once per fragment (see OnCreateView), so it is destroyed with
        /// the fragment, not with its view.
        /// </summary>
        public override void OnDestroy()
        {
            base.OnDestroy();
            if (_mapView != null) _mapView.OnDestroy();
        }
        public override void OnLowMemory()
        {
            base.OnLowMemory();
            // The low-memory signal goes straight to the MapView, not through the map object.
            if (_mapView != null) _mapView.OnLowMemory();
        }

        /// <summary>
        /// The lists are kept by reference, both for OnCreate and for ShowNearestPin's search.
        /// </summary>
        public void SetPins(List<cPinGroupItem> aGroups, List<cPinItem> aPins)
        {// aggiungo i pin
            this._lstPinGroups = aGroups;
            this._lstPinItems = aPins;
            if (_baseMap != null)
                _baseMap.SetPins(aGroups, aPins);
        }
        /// <summary>
        /// X is passed as the first coordinate and Y as the second.
        /// </summary>
        public void goToPos(PointD aPos, float aZoom)
        {
            if (_baseMap != null)
                _baseMap.GotoLocation(aPos.X, aPos.Y, aZoom);
        }

        public void createNewPin(cPinItem aPin)
        {
            // Before OnCreate the pin is not kept, so nothing is added.
            if (_baseMap != null) _baseMap.createNewPin(aPin);
        }

        public void ShowNearestPin(cPinItem aFirstPin)
        {
            if (_baseMap != null)
            {
                // Searches the pins last given to SetPins; when no nearest pin comes back, the
                // view is left unchanged.
                var nearestPin = GeoHelper.GetClosestPoint(aFirstPin.Latitude, aFirstPin.Longitude, _lstPinItems);
                if (nearestPin != null) _baseMap.GotoArea(aFirstPin, nearestPin, true);
            }
        }
    }
}
