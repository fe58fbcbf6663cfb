// Stand-in for Google Play services (Android.Gms.Common): not the real SDK; see README.
namespace Android.Gms.Common
{
    // The project imports this namespace and calls nothing in it.
    public partial class ConnectionResult : Java.Lang.Object
    {
    }
}
