// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using Android.Graphics.Drawables;

namespace Android.Views
{
    // The window of an activity or dialog: features, flags and background are accepted.
    public partial class Window : Java.Lang.Object
    {
        public bool RequestFeature(WindowFeatures featureId) => true;
        public void SetBackgroundDrawable(Drawable drawable) { }
    }

    public partial interface IWindowManager
    {
        Display DefaultDisplay { get; }
    }

    // The device's screen: 1080 x 1920 pixels at density 2.0.
    public partial class Display : Java.Lang.Object
    {
        public int Width => Android.Util.DisplayMetrics.ScreenWidth;
        public int Height => Android.Util.DisplayMetrics.ScreenHeight;

        public void GetSize(Android.Graphics.Point outSize)
        {
            outSize.X = Width;
            outSize.Y = Height;
        }
    }

    public partial class WindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }
}
