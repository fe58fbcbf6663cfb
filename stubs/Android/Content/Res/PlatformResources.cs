// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
namespace Android
{
    // Platform resource ids that the widgets and the app use.
    public partial class Resource
    {
        public partial class Id
        {
            public const int Content = 16908290;
            public const int Tabs = 16908307;
        }

        public partial class Drawable
        {
            public const int IcDialogAlert = 17301543;
            public const int IcDialogInfo = 17301659;
        }

        public partial class Style
        {
            public const int Theme = 16973829;
            public const int TextAppearanceLarge = 16973890;
        }
    }
}
