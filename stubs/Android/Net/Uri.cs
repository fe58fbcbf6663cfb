// Stand-in for the Android platform (Android.Net): not the real SDK; see README.
namespace Android.Net
{
    public partial class Uri : Java.Lang.Object
    {
        readonly string _text;

        Uri(string text) { _text = text; }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromParts(string scheme, string ssp, string fragment) =>
            new Uri(scheme + ":" + ssp + (fragment == null ? "" : "#" + fragment));

        public string Scheme { get { int i = _text.IndexOf(':'); return i < 0 ? null : _text.Substring(0, i); } }

        public override string ToString() => _text;
    }
}
