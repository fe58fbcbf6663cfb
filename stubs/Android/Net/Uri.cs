// Stand-in for the Android platform (Android.Net): not the real SDK; see README.
namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text) { _text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);

        public override string ToString() => _text;
    }
}
