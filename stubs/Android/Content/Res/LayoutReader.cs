// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
using System;
using Android.Content;
using Android.Views;

namespace Android.Content.Res
{
    // Reads Resources/layout/<name>.xml into views (the part aapt and the inflater play on Android).
    public static partial class LayoutReader
    {
        public static View Read(Context context, int layoutId, ViewGroup root)
        {
            throw new NotImplementedException("layout " + layoutId);
        }
    }
}
