using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.OS;
using Android.Views;
using Android.Widget;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    /// <summary>
    /// Map logic behind vBaseMapSherlock: one marker per pin of a selected group, the group filter
    /// (filter button and options menu), the start camera and the user's position.
    /// </summary>
    public class vBaseMapObj : Java.Lang.Object, IOnMapReadyCallback
    {
        // Ids of the filter items in the options menu: one item per group, in list order.
        private const int MENU_GRUPPO_FILTRI = 7100;
        private const int MENU_PRIMO_FILTRO = 7100;
        // Space in pixels left around the two points of GotoArea.
        private const int PADDING_AREA = 100;

        private readonly bool _menuFiltri;
        private readonly Activity _activity;
        private readonly Resources _resources;
        private readonly EventHandler _annotationClicked;

        private MapView _mapView;
        private ImageButton _btnFiltri;
        private GoogleMap _map;

        private List<cPinGroupItem> _lstGroups;
        private List<cPinItem> _lstPins;
        // Marker id -> pin, rebuilt each time the markers are drawn.
        private Dictionary<string, cPinItem> _markerPins = new Dictionary<string, cPinItem>();

        // Camera asked for before the map was ready; it replaces the start camera.
        private CameraUpdate _cameraIniziale;
        private bool _zoomPinVicinoFatto;

        public bool setZoomWithNearestPin { get; set; }
        public bool ShowFilter { get; set; }
        public bool ShowUserLocation { get; set; }
        public float initLocationZoom { get; set; }
        public PointD? initLoacation { get; set; }

        /// <summary>
        /// aMenuFiltri: the groups are offered in the options menu as well. aAnnotationClicked is
        /// called with the cPinItem as sender when a pin's info window is touched.
        /// </summary>
        public vBaseMapObj(bool aMenuFiltri, Activity aActivity, Resources aResources, EventHandler aAnnotationClicked)
        {
            _menuFiltri = aMenuFiltri;
            _activity = aActivity;
            _resources = aResources;
            _annotationClicked = aAnnotationClicked;
            initLocationZoom = 11;
        }

        #region Ciclo di vita

        public void onCreateView(MapView aMapView, ImageButton aBtnFiltri, Bundle savedInstanceState)
        {
            _mapView = aMapView;
            _btnFiltri = aBtnFiltri;

            _mapView.OnCreate(savedInstanceState);

            // The filter button opens the options menu, where every group can be switched on and
            // off.
            _btnFiltri.Click += delegate
            {
                _activity.OpenOptionsMenu();
            };
            aggiornaBtnFiltri();

            _mapView.GetMapAsync(this);
        }

        public void OnActivityCreated()
        {
            MapsInitializer.Initialize(_activity);
        }

        public void OnResume()
        {
            if (_mapView != null) _mapView.OnResume();
        }

        public void OnPause()
        {
            if (_mapView != null) _mapView.OnPause();
        }

        public void OnStart()
        {
            if (_mapView != null) _mapView.OnStart();
        }

        public void OnStop()
        {
            if (_mapView != null) _mapView.OnStop();
        }

        public void OnMapReady(GoogleMap googleMap)
        {
            _map = googleMap;
            _map.MyLocationEnabled = ShowUserLocation;

            _map.InfoWindowClick -= map_InfoWindowClick;
            _map.InfoWindowClick += map_InfoWindowClick;
            _map.MyLocationChange -= map_MyLocationChange;
            if (ShowUserLocation)
                _map.MyLocationChange += map_MyLocationChange;

            disegnaPin();
            cameraIniziale();
        }

        #endregion

        #region Menu

        public void OnCreateOptionsMenu(MenuInflater aInflater, IMenu aMenu)
        {
            // The host can ask more than once for the same menu (the fragment and its parent), so
            // the filter items are removed before being added again.
            aMenu.RemoveGroup(MENU_GRUPPO_FILTRI);
            if (!_menuFiltri || _lstGroups == null)
                return;

            for (int i = 0; i < _lstGroups.Count; i++)
            {
                cPinGroupItem lGroup = _lstGroups[i];
                IMenuItem lItem = aMenu.Add(MENU_GRUPPO_FILTRI, MENU_PRIMO_FILTRO + i, i, lGroup.Title.Trim());
                lItem.SetCheckable(true);
                impostaVoceFiltro(lItem, lGroup);
            }
        }

        /// <summary>
        /// A filter item switches its group on or off; other items are left to the caller.
        /// </summary>
        public bool OnOptionsItemSelected(object aSender, IMenuItem aItem)
        {
            if (aItem.GroupId != MENU_GRUPPO_FILTRI || _lstGroups == null)
                return false;

            int lIdx = aItem.ItemId - MENU_PRIMO_FILTRO;
            if (lIdx < 0 || lIdx >= _lstGroups.Count)
                return false;

            cPinGroupItem lGroup = _lstGroups[lIdx];
            lGroup.Selected = !lGroup.Selected;
            impostaVoceFiltro(aItem, lGroup);
            disegnaPin();
            return true;
        }

        private void impostaVoceFiltro(IMenuItem aItem, cPinGroupItem aGroup)
        {
            aItem.SetChecked(aGroup.Selected);
            int lIcon = getDrawableId(aGroup.Selected ? aGroup.imgButtonSelected : aGroup.imgButton);
            if (lIcon != 0)
                aItem.SetIcon(lIcon);
        }

        #endregion

        #region Pin

        /// <summary>
        /// Groups may be null: then every pin is shown and there is nothing to filter.
        /// </summary>
        public void SetPins(List<cPinGroupItem> aGroups, List<cPinItem> aPins)
        {
            _lstGroups = aGroups;
            _lstPins = aPins;
            aggiornaBtnFiltri();
            disegnaPin();
        }

        public void createNewPin(cPinItem aPin)
        {
            if (_lstPins == null)
                _lstPins = new List<cPinItem>();
            _lstPins.Add(aPin);

            if (_map != null && pinVisibile(aPin))
                aggiungiMarker(aPin);
        }

        /// <summary>
        /// A pin shows when its group is selected; a pin whose group is not in the list, or with
        /// no group list at all, always shows.
        /// </summary>
        private bool pinVisibile(cPinItem aPin)
        {
            if (_lstGroups == null)
                return true;

            foreach (cPinGroupItem lGroup in _lstGroups)
            {
                if (lGroup.Code == aPin.ItemGroup)
                    return lGroup.Selected;
            }
            return true;
        }

        private List<cPinItem> pinVisibili()
        {
            List<cPinItem> lRet = new List<cPinItem>();
            if (_lstPins != null)
            {
                foreach (cPinItem lPin in _lstPins)
                {
                    if (pinVisibile(lPin))
                        lRet.Add(lPin);
                }
            }
            return lRet;
        }

        /// <summary>
        /// Clears the map and adds a marker for each pin that shows.
        /// </summary>
        private void disegnaPin()
        {
            if (_map == null)
                return;

            _map.Clear();
            _markerPins.Clear();
            foreach (cPinItem lPin in pinVisibili())
                aggiungiMarker(lPin);
        }

        private void aggiungiMarker(cPinItem aPin)
        {
            MarkerOptions lOptions = new MarkerOptions();
            lOptions.SetPosition(new LatLng(aPin.Latitude, aPin.Longitude));
            lOptions.SetTitle(aPin.Title);
            lOptions.SetSnippet(aPin.SubTitle);

            // PinImage is a file name such as "pinUffici.png": the drawable has the same name
            // without the extension. Without one the map's default marker is used.
            int lIcon = getDrawableId(aPin.PinImage);
            if (lIcon != 0)
                lOptions.SetIcon(BitmapDescriptorFactory.FromResource(lIcon));

            Marker lMarker = _map.AddMarker(lOptions);
            _markerPins[lMarker.Id] = aPin;
        }

        private int getDrawableId(string aImage)
        {
            if (string.IsNullOrEmpty(aImage))
                return 0;

            string lName = aImage;
            if (lName.IndexOf(".") > 0)
                lName = lName.Substring(0, lName.IndexOf("."));
            return _resources.GetIdentifier(lName, "drawable", _activity.PackageName);
        }

        private void map_InfoWindowClick(object sender, GoogleMap.InfoWindowClickEventArgs e)
        {
            cPinItem lPin;
            if (_markerPins.TryGetValue(e.Marker.Id, out lPin))
                _annotationClicked(lPin, EventArgs.Empty);
        }

        private void aggiornaBtnFiltri()
        {
            if (_btnFiltri == null)
                return;

            if (ShowFilter && _lstGroups != null && _lstGroups.Count > 0)
                _btnFiltri.Visibility = ViewStates.Visible;
            else
                _btnFiltri.Visibility = ViewStates.Gone;
        }

        #endregion

        #region Camera

        /// <summary>
        /// Before the map is ready the position becomes the start camera.
        /// </summary>
        public void GotoLocation(double aLatitude, double aLongitude, float aZoom)
        {
            CameraUpdate lUpdate = CameraUpdateFactory.NewLatLngZoom(new LatLng(aLatitude, aLongitude), aZoom);
            if (_map == null)
                _cameraIniziale = lUpdate;
            else
                _map.AnimateCamera(lUpdate);
        }

        /// <summary>
        /// Camera on the smallest area holding both pins.
        /// </summary>
        public void GotoArea(cPinItem aFirstPin, cPinItem aSecondPin, bool aAnimate)
        {
            LatLng lSudOvest = new LatLng(Math.Min(aFirstPin.Latitude, aSecondPin.Latitude), Math.Min(aFirstPin.Longitude, aSecondPin.Longitude));
            LatLng lNordEst = new LatLng(Math.Max(aFirstPin.Latitude, aSecondPin.Latitude), Math.Max(aFirstPin.Longitude, aSecondPin.Longitude));
            CameraUpdate lUpdate = CameraUpdateFactory.NewLatLngBounds(new LatLngBounds(lSudOvest, lNordEst), PADDING_AREA);

            if (_map == null)
                _cameraIniziale = lUpdate;
            else if (aAnimate)
                _map.AnimateCamera(lUpdate);
            else
                _map.MoveCamera(lUpdate);
        }

        /// <summary>
        /// A camera asked for earlier wins; otherwise initLoacation at initLocationZoom, otherwise
        /// the centre of the shown pins. With a known user position and setZoomWithNearestPin the
        /// camera then goes to the user and the nearest pin.
        /// </summary>
        private void cameraIniziale()
        {
            if (_cameraIniziale != null)
            {
                _map.MoveCamera(_cameraIniziale);
                _cameraIniziale = null;
            }
            else if (initLoacation.HasValue)
            {
                _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng(initLoacation.Value.X, initLoacation.Value.Y), initLocationZoom));
            }
            else
            {
                List<cPinItem> lPins = pinVisibili();
                if (lPins.Count > 0)
                {
                    double lMinLat = lPins[0].Latitude, lMaxLat = lPins[0].Latitude;
                    double lMinLon = lPins[0].Longitude, lMaxLon = lPins[0].Longitude;
                    foreach (cPinItem lPin in lPins)
                    {
                        lMinLat = Math.Min(lMinLat, lPin.Latitude);
                        lMaxLat = Math.Max(lMaxLat, lPin.Latitude);
                        lMinLon = Math.Min(lMinLon, lPin.Longitude);
                        lMaxLon = Math.Max(lMaxLon, lPin.Longitude);
                    }
                    _map.MoveCamera(CameraUpdateFactory.NewLatLngZoom(new LatLng((lMinLat + lMaxLat) / 2, (lMinLon + lMaxLon) / 2), initLocationZoom));
                }
            }

            if (ShowUserLocation && _map.MyLocation != null)
                zoomPinVicino(_map.MyLocation.Latitude, _map.MyLocation.Longitude);
        }

        private void map_MyLocationChange(object sender, GoogleMap.MyLocationChangeEventArgs e)
        {
            zoomPinVicino(e.Location.Latitude, e.Location.Longitude);
        }

        /// <summary>
        /// Only on the first position known, so that later fixes do not take the camera away
        /// from where the person moved it.
        /// </summary>
        private void zoomPinVicino(double aLatitude, double aLongitude)
        {
            if (!setZoomWithNearestPin || _zoomPinVicinoFatto)
                return;

            cPinItem lVicino = GeoHelper.GetClosestPoint(aLatitude, aLongitude, pinVisibili());
            if (lVicino == null)
                return;

            _zoomPinVicinoFatto = true;
            GotoArea(new cPinItem { Latitude = aLatitude, Longitude = aLongitude }, lVicino, true);
        }

        #endregion
    }
}
