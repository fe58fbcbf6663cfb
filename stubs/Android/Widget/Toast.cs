// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using Android.Content;

namespace Android.Widget
{
    public enum ToastLength { Short = 0 }

    // Shown as a report line after the screen.
    public partial class Toast : Java.Lang.Object
    {
        readonly string _text;

        Toast(string text) { _text = text; }

        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);

        public void Show() => Android.Host.Device.Current.Report("toast: " + _text);
    }
}
