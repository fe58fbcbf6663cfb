// Stand-in for the Android platform (Android.Content): not the real SDK; see README.

namespace Android.Content
{
    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public partial class ContentResolver : Java.Lang.Object
    {
    }
}
