// Stand-in for the Android platform (Android.OS): not the real SDK; see README.

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        Base = 1, Donut = 4, Eclair = 5, Froyo = 8, Gingerbread = 9, Honeycomb = 11, IceCreamSandwich = 14,
        JellyBean = 16, Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30, S = 31, Tiramisu = 33
    }

    public static partial class Build
    {
        public static string Model => "Stand-in Device";

        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Tiramisu;
            public static string Release => "13";
        }
    }
}
