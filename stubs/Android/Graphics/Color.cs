// Stand-in for the Android platform (Android.Graphics): not the real SDK; see README.
using System;
using System.Globalization;

namespace Android.Graphics
{
    public partial struct Color
    {
        readonly int _argb;

        public Color(int argb) { _argb = argb; }
        public Color(int r, int g, int b) : this(255, r, g, b, true) { }
        Color(int a, int r, int g, int b, bool _ = false)
        {
            _argb = ((a & 0xff) << 24) | ((r & 0xff) << 16) | ((g & 0xff) << 8) | (b & 0xff);
        }

        public byte A => (byte)((_argb >> 24) & 0xff);
        public byte R => (byte)((_argb >> 16) & 0xff);
        public byte G => (byte)((_argb >> 8) & 0xff);
        public byte B => (byte)(_argb & 0xff);

        public static Color Rgb(int r, int g, int b) => new Color(255, r, g, b, true);

        // "#RRGGBB" or "#AARRGGBB" (and a few names), as Android's Color.parseColor.
        public static Color ParseColor(string colorString)
        {
            if (colorString != null && colorString.Length > 0 && colorString[0] == '#')
            {
                string lHex = colorString.Substring(1);
                if ((lHex.Length == 6 || lHex.Length == 8) && uint.TryParse(lHex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint lValue))
                {
                    if (lHex.Length == 6) lValue |= 0xff000000;
                    return new Color(unchecked((int)lValue));
                }
            }
            else if (colorString != null)
            {
                // Only these names are known here; others that Android's parseColor accepts, such
                // as cyan, magenta, yellow, lightgray and darkgray, throw.
                switch (colorString.ToLowerInvariant())
                {
                    case "black": return Black;
                    case "white": return White;
                    case "red": return Red;
                    case "green": return Green;
                    case "blue": return Blue;
                    case "gray": case "grey": return Gray;
                    case "transparent": return Transparent;
                }
            }
            throw new ArgumentException("Unknown color");
        }

        public static implicit operator int(Color c) => c._argb;

        public static Color Black => Rgb(0, 0, 0);
        public static Color White => Rgb(255, 255, 255);
        public static Color Transparent => new Color(0);
        public static Color Gray => Rgb(136, 136, 136);
        public static Color LightGray => Rgb(204, 204, 204);
        public static Color Red => Rgb(255, 0, 0);
        public static Color Green => Rgb(0, 255, 0);
        public static Color Blue => Rgb(0, 0, 255);

        // "#RRGGBB", or "#AARRGGBB" when not opaque.
        public override string ToString() => A == 255 ? $"#{R:X2}{G:X2}{B:X2}" : $"#{A:X2}{R:X2}{G:X2}{B:X2}";

        public override bool Equals(object obj) => obj is Color c && c._argb == _argb;
        public override int GetHashCode() => _argb;
    }
}
