// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
namespace Android.Graphics
{
    public partial class Point : Java.Lang.Object
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X { get; set; }
        public int Y { get; set; }
    }

    public partial class RectF : Java.Lang.Object
    {
        public RectF() { }
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Right { get; set; }
        public float Bottom { get; set; }
    }

    public partial class Path : Java.Lang.Object
    {
        public enum Direction { Cw = 0, Ccw = 1 }

        public void AddRoundRect(RectF rect, float rx, float ry, Direction dir) { }
    }

    public partial class Matrix : Java.Lang.Object
    {
        public float ScaleX { get; private set; } = 1;
        public float ScaleY { get; private set; } = 1;

        public void SetScale(float sx, float sy, float px, float py) { ScaleX = sx; ScaleY = sy; }
    }
}
