// Stand-in for the Android platform (Android.Views.InputMethods): not the real SDK; see README.
using System;

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }

    [Flags]
    public enum HideSoftInputFlags { }

    [Flags]
    public enum ShowFlags { Implicit = 1 }

    // The soft keyboard: there is none on this device; showing and hiding are accepted.
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;

        public bool ShowSoftInput(View view, ShowFlags flags) => true;
    }
}
