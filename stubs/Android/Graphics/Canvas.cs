// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
namespace Android.Graphics
{
    // Nothing is drawn on this device: the screen is text. Clipping is accepted.
    public partial class Canvas : Java.Lang.Object
    {
        public bool ClipPath(Path path) => true;
    }

    public partial class Paint : Java.Lang.Object
    {
    }
}
