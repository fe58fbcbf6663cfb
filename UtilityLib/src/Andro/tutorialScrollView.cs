using System;
using Android.Content;
using Android.Util;
using Android.Widget;

namespace UtilityLib.Andro
{
    /// <summary>
    /// Horizontal scroll view of the tutorial pages; it tells when a scroll started with
    /// CustomSmoothScrollBy has come to rest.
    /// </summary>
    public class tutorialScrollView : HorizontalScrollView
    {
        /// <summary>
        /// Raised once the view has stopped moving after CustomSmoothScrollBy.
        /// </summary>
        public event EventHandler onScrollEnded;

        private const int CONTROLLO_MS = 100;
        private int _lastScrollX = -1;

        public tutorialScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        /// <summary>
        /// Smooth scroll by dx/dy; the position is then checked every CONTROLLO_MS until it stops
        /// changing, and onScrollEnded is raised.
        /// </summary>
        public void CustomSmoothScrollBy(int dx, int dy)
        {
            SmoothScrollBy(dx, dy);

            _lastScrollX = -1;
            PostDelayed(controllaFineScroll, CONTROLLO_MS);
        }

        private void controllaFineScroll()
        {
            if (ScrollX == _lastScrollX)
            {
                if (onScrollEnded != null)
                    onScrollEnded(this, EventArgs.Empty);
            }
            else
            {
                _lastScrollX = ScrollX;
                PostDelayed(controllaFineScroll, CONTROLLO_MS);
            }
        }
    }

    /// <summary>
    /// Touch listener for the tutorial scroll view when swiping is off: it takes every touch, so
    /// the pages move only with the buttons.
    /// </summary>
    public class tutorialTouchListener : Java.Lang.Object, Android.Views.View.IOnTouchListener
    {
        public bool OnTouch(Android.Views.View v, Android.Views.MotionEvent e)
        {
            return true;
        }
    }
}
