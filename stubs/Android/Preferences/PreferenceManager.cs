// Stand-in for the Android platform (Android.Preferences): not the real SDK; see README.
namespace Android.Preferences
{
    // The project imports this namespace and calls nothing in it.
    public partial class PreferenceManager : Java.Lang.Object
    {
    }
}
