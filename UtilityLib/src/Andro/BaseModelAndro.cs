/*
 * Wraps one Android view held in objView and maps portable settings onto it: a hex color string
 * onto its background, and the library's Visibility values to and from ViewStates. Subclasses set
 * objView in their constructors, and every method here dereferences it, so it must be set before
 * any call.
 */
using Android.Graphics;
using Android.App;
using Android.Views;
using Android.Widget;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class BaseModelAndro
    {
        protected View objView;

        public void SetBackgroundColor(string iColor)
        {
            // Null or empty clears the background to transparent rather than leaving the old color
            // in place.
            if (string.IsNullOrEmpty(iColor))
            {
                objView.SetBackgroundColor(Color.Transparent);
                return;
            }
            // A bare hex string gets the '#' that ParseColor needs, so "FF0000" becomes "#FF0000".
            if (iColor[0] != '#')
            {
                iColor = "#" + iColor;
            }
            Color color = Color.ParseColor(iColor);
            objView.SetBackgroundColor(color);
        }


        public void SetVisibility(Visibility viewStatus)
        {
            switch (viewStatus)
            {
                case Visibility.Gone:
                    objView.Visibility = ViewStates.Gone;
                    break;
                case Visibility.Invisible:
                    objView.Visibility = ViewStates.Invisible;
                    break;
                case Visibility.Visible:
                // Any value without its own case is shown as visible.
                default:
                    objView.Visibility = ViewStates.Visible;
                    break;
            }
        }

        public Visibility GetVisibility()
        {
            switch (objView.Visibility)
            {
                case ViewStates.Gone: return Visibility.Gone;
                case ViewStates.Invisible: return Visibility.Invisible;
                case ViewStates.Visible:
                default:
                    // A state with no matching case also reads back as visible.
                    return Visibility.Visible;
            }
        }
    }
}
