/*
 * Adapts a map view to the map view model. It creates the map lazily on first setup, places pins
 * on it and translates visibility between the shared Visibility enum and Android view states.
 */
using System.Collections.Generic;
using UtilityLib.General;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class MapModelAndro : IMapViewModel
    {
        vBaseMapSherlock _map;
        BaseActivity _context;

        public MapModelAndro(vBaseMapSherlock iMap, BaseActivity iContext)
        {
            _map = iMap;
            _context = iContext;
        }

        public void SetUpMappa(List<cPinItem> iPins, PointD iStartGeoPos)
        {
            // A map is built only when none was passed in or built earlier. Later calls keep that
            // map and its centre and only replace the pins.
            if (_map == null)
            {
                PointD? lcenter;
                // With exactly one pin, the map centres on it; for a pin at (45.0, 9.0),
                // iStartGeoPos is ignored. With zero or several pins, iStartGeoPos is used.
                if (iPins.Count == 1)
                {
                    lcenter = new PointD(iPins[0].Latitude, iPins[0].Longitude);
                }
                else
                {
                    lcenter = iStartGeoPos;
                }
                // Zoom starts at 13, and a click on a pin's callout only writes a log line.
                _map = new vBaseMapSherlock(false, false, (s, e) => { System.Console.WriteLine("click Fumetto"); }, lcenter, 13f);
            }

            _map.SetPins(null, iPins);
        }

        public void SetVisibility(Visibility iViewStatus)
        {
            // Both visibility methods read _map, so with a null map they need SetUpMappa to have
            // run first.
            switch (iViewStatus)
            {
                case Visibility.Gone:
                    _map.View.Visibility = Android.Views.ViewStates.Gone;
                    break;
                case Visibility.Invisible:
                    _map.View.Visibility = Android.Views.ViewStates.Invisible;
                    break;
                default:
                    _map.View.Visibility = Android.Views.ViewStates.Visible;
                    break;
            }
        }

        public Visibility GetVisibility()
        {
            switch (_map.View.Visibility)
            {
                case Android.Views.ViewStates.Invisible:
                    return Visibility.Invisible;

                case Android.Views.ViewStates.Visible:
                    return Visibility.Visible;

                case Android.Views.ViewStates.Gone:
                    return Visibility.Gone;

                // Any other view state is reported as Visible.
                default:
                    return Visibility.Visible;
            }
        }

    }
}
