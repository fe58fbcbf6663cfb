// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using Android.Content;

namespace Android.Views
{
    // Turns a Down, Move..., Up sequence into the listener's calls; a horizontal move of more
    // than 50 pixels between down and up is a fling.
    public partial class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener _listener;
        MotionEvent _down;
        MotionEvent _last;

        public GestureDetector(Context context, IOnGestureListener listener) { _listener = listener; }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    _down = e;
                    _last = e;
                    return _listener.OnDown(e);
                case MotionEventActions.Move:
                    if (_down == null) return false;
                    bool lScroll = _listener.OnScroll(_down, e, _last.GetX() - e.GetX(), _last.GetY() - e.GetY());
                    _last = e;
                    return lScroll;
                case MotionEventActions.Up:
                    if (_down == null) return false;
                    var lDown = _down;
                    _down = null;
                    float lDx = e.GetX() - lDown.GetX();
                    float lDy = e.GetY() - lDown.GetY();
                    // A fling here is any move over 50 pixels, with velocity set to distance times
                    // ten; Android measures real velocity.
                    if (System.Math.Abs(lDx) > 50 || System.Math.Abs(lDy) > 50)
                        return _listener.OnFling(lDown, e, lDx * 10, lDy * 10);
                    return _listener.OnSingleTapUp(e);
            }
            return false;
        }

        public partial interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            /// <summary>
            /// This and OnShowPress are never called here; Android calls them when a press is held.
            /// </summary>
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }
}
