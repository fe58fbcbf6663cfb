// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
namespace Android
{
    // Platform resource ids that the widgets and the app use.
    public partial class Resource
    {
        public partial class Id
        {
            public const int Tabs = 16908307;
        }

        public partial class Style
        {
            public const int TextAppearanceLarge = 16973890;
        }
    }
}
