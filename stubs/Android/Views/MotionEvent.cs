// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
namespace Android.Views
{
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2 }

    public partial class MotionEvent : Java.Lang.Object
    {
        readonly float _x, _y;

        public MotionEvent(MotionEventActions action, float x, float y) { Action = action; _x = x; _y = y; }

        public MotionEventActions Action { get; private set; }
        public float GetX() => _x;
        public float GetY() => _y;
    }
}
