// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
        public Point() { }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public partial class RectF : Java.Lang.Object
    {
        /// <summary>
        /// Drops its coordinates; the real RectF keeps Left, Top, Right, Bottom.
        /// </summary>
        public RectF(float left, float top, float right, float bottom) { }
    }

    public partial class Path : Java.Lang.Object
    {
        public enum Direction { Cw = 0 }

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }
    }

    public partial class Matrix : Java.Lang.Object
    {
        public void SetScale(float sx, float sy, float px, float py) { }
    }
}
