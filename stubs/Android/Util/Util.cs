// Stand-in for the Android platform (Android.Util): not the real SDK; see README.
using System;

namespace Android.Util
{
    public partial interface IAttributeSet
    {
    }

    // The device's screen: 1080 x 1920 pixels at density 2.0 (320 dpi).
    public partial class DisplayMetrics : Java.Lang.Object
    {
        internal const int ScreenWidth = 1080;
        internal const int ScreenHeight = 1920;

        public float Density { get; set; } = 2.0f;
        public int WidthPixels { get; set; } = ScreenWidth;
        public int HeightPixels { get; set; } = ScreenHeight;
        public float Xdpi { get; set; } = 320f;
        public float Ydpi { get; set; } = 320f;
    }

    public enum ComplexUnitType { Dip = 1, Sp = 2 }

    public partial class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
        {
            switch (unit)
            {
                case ComplexUnitType.Dip:
                case ComplexUnitType.Sp: return value * metrics.Density;
                default: return value;
            }
        }
    }

    // Log lines go to standard error, so they never mix with the screen text.
    public static partial class Log
    {
        static int Write(string level, string tag, string msg)
        {
            Console.Error.WriteLine(level + "/" + tag + ": " + msg);
            return 0;
        }

        public static int Error(string tag, string msg) => Write("E", tag, msg);
    }
}
