// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
using System;

namespace Android.Graphics
{
    [Flags]
    public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

    public partial class Typeface : Java.Lang.Object
    {
        Typeface(string name, TypefaceStyle style) { Name = name; }

        public string Name { get; private set; }

        public static Typeface Default { get; } = new Typeface("sans-serif", TypefaceStyle.Normal);

        // Opens the font file from the app's Assets/ folder; a missing asset throws, as on Android.
        public static Typeface CreateFromAsset(Android.Content.Res.AssetManager mgr, string path)
        {
            try
            {
                mgr.Open(path).Dispose();
            }
            catch (System.IO.FileNotFoundException)
            {
                throw new Java.Lang.Exception("Font asset not found " + path);
            }
            return new Typeface(path, TypefaceStyle.Normal);
        }

        public static Typeface Create(Typeface family, TypefaceStyle style) =>
            new Typeface((family ?? Default).Name, style);
    }
}
