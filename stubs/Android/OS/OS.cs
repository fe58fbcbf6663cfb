// Stand-in for the Android platform (Android.OS): not the real SDK; see README.

namespace Android.OS
{
    public enum BuildVersionCodes
    {
        O = 26, Tiramisu = 33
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
