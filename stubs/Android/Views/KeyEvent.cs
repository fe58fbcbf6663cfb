// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
namespace Android.Views
{
    public partial class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }

        public KeyEventActions Action { get; private set; }
        public Keycode KeyCode { get; private set; }
    }
}
