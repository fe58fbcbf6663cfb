// Stand-in for the Android platform (Android.Media): not the real SDK; see README.
namespace Android.Media
{
    // The project imports this namespace and calls nothing in it.
    public partial class ExifInterface : Java.Lang.Object
    {
    }
}
