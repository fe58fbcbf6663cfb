// Stand-in for the Android platform (Android.Provider): not the real SDK; see README.
using Android.Content;
using Android.Host;

namespace Android.Provider
{
    public partial class Settings
    {
        public partial class Secure
        {
            public const string AndroidId = "android_id";

            // Only the Android id is kept: a 64-bit number in hex, fixed for the device.
            public static string GetString(ContentResolver resolver, string name) =>
                name == AndroidId ? Device.Current.AndroidId : null;
        }
    }
}
