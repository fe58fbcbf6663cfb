// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
using System;
using System.IO;
using Path = System.IO.Path;
using System.Linq;
using System.Xml.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;

namespace Android.Content.Res
{
    // The app's resources: ids from the Resource classes, files from Resources/ beside each
    // assembly. Contexts hand out the one shared instance.
    public partial class Resources : Java.Lang.Object
    {
        internal static Resources Shared { get; } = new Resources();

        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics();

        // Looks the name up in Resource.<Type> ("drawable" → Resource.Drawable); 0 when missing.
        // Package "android" means the platform's own resources.
        public int GetIdentifier(string name, string defType, string defPackage)
        {
            if (string.IsNullOrEmpty(name)) return 0;
            string lType = defType, lName = name;
            // Any package other than "android" is treated as the app's own, whereas Android looks
            // the name up in the package it names.
            bool lPlatform = defPackage == "android";
            // "package:type/name" form
            int lColon = lName.IndexOf(':');
            if (lColon >= 0) { lPlatform = lName.Substring(0, lColon) == "android"; lName = lName.Substring(lColon + 1); }
            int lSlash = lName.IndexOf('/');
            if (lSlash >= 0) { lType = lName.Substring(0, lSlash); lName = lName.Substring(lSlash + 1); }
            if (string.IsNullOrEmpty(lType)) return 0;
            return ResourceTable.IdOf(lType, lName, lPlatform);
        }

        public Drawable GetDrawable(int id)
        {
            var lEntry = ResourceTable.Find(id) ?? throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return LoadDrawable(lEntry.Assembly, lEntry.Name);
        }

        // A drawable by name: an xml <shape> becomes a GradientDrawable (solid colour, stroke),
        // an xml <color> a ColorDrawable, an image a BitmapDrawable.
        internal static Drawable LoadDrawable(System.Reflection.Assembly assembly, string name)
        {
            string lFile = ResourceTable.FindFile(assembly, "drawable", name, ".xml", ".png", ".9.png", ".jpg", ".gif")
                ?? ResourceTable.FindFile(assembly, "mipmap", name, ".xml", ".png", ".jpg");
            Drawable lResult;
            if (lFile != null && lFile.EndsWith(".xml", StringComparison.OrdinalIgnoreCase))
            {
                var lRoot = XDocument.Load(lFile).Root;
                lResult = DrawableFromXml(assembly, lRoot);
            }
            else
            {
                Bitmap lBitmap = lFile != null ? BitmapFactory.DecodeFile(lFile) : null;
                lResult = new BitmapDrawable(lBitmap ?? Bitmap.CreateEmpty(1, 1));
            }
            lResult.Name = name;
            return lResult;
        }

        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";

        static Drawable DrawableFromXml(System.Reflection.Assembly assembly, XElement root)
        {
            // Only shape roots (solid, stroke and corners) and color roots are read. Other roots,
            // such as selector or layer-list, give an empty Drawable, unlike Android, which
            // inflates them.
            switch (root.Name.LocalName)
            {
                case "shape":
                    var lShape = new GradientDrawable();
                    var lSolid = root.Element("solid");
                    if (lSolid != null)
                    {
                        var lColor = ParseColorValue(assembly, (string)lSolid.Attribute(AndroidNs + "color"));
                        if (lColor.HasValue) lShape.SetColor(lColor.Value);
                    }
                    var lStroke = root.Element("stroke");
                    if (lStroke != null)
                    {
                        var lColor = ParseColorValue(assembly, (string)lStroke.Attribute(AndroidNs + "color"));
                        lShape.SetStroke(ParseDimension((string)lStroke.Attribute(AndroidNs + "width")), lColor ?? Color.Transparent);
                    }
                    var lCorners = root.Element("corners");
                    if (lCorners != null) lShape.SetCornerRadius(ParseDimension((string)lCorners.Attribute(AndroidNs + "radius")));
                    return lShape;
                case "color":
                    return new ColorDrawable(ParseColorValue(assembly, (string)root.Attribute(AndroidNs + "color")) ?? Color.Transparent);
                default:
                    return new Drawable();
            }
        }

        // "#rgb", "#rrggbb", "#aarrggbb", "@color/x", "@android:color/x".
        internal static Color? ParseColorValue(System.Reflection.Assembly assembly, string value)
        {
            if (string.IsNullOrEmpty(value)) return null;
            // Only four platform colour names are known here, and any other gives null, whereas
            // Android defines many more.
            if (value.StartsWith("@android:color/"))
            {
                switch (value.Substring(15))
                {
                    case "white": return Color.White;
                    case "black": return Color.Black;
                    case "transparent": return Color.Transparent;
                    case "darker_gray": return Color.Rgb(0xaa, 0xaa, 0xaa);
                    default: return null;
                }
            }
            if (value.StartsWith("@color/"))
                return ParseColorValue(assembly, ResourceTable.FindValue(assembly, "color", value.Substring(7)));
            if (value.StartsWith("#"))
            {
                string lHex = value.Substring(1);
                if (lHex.Length == 3 || lHex.Length == 4)
                    lHex = string.Concat(lHex.Select(c => new string(c, 2)));
                try { return Color.ParseColor("#" + lHex); } catch (ArgumentException) { return null; }
            }
            return null;
        }

        // "12dp", "12dip", "12sp", "12px", "12": pixels at the device's density.
        internal static int ParseDimension(string value)
        {
            if (string.IsNullOrEmpty(value)) return 0;
            string lNumber = new string(value.TakeWhile(c => char.IsDigit(c) || c == '.' || c == '-').ToArray());
            if (!float.TryParse(lNumber, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out float lValue)) return 0;
            string lUnit = value.Substring(lNumber.Length);
            // dp, dip and sp use a fixed factor of 2 (12dp gives 24) instead of the display
            // density as on Android. Other units, such as pt or mm, are taken as plain pixels.
            if (lUnit == "dp" || lUnit == "dip" || lUnit == "sp") lValue *= 2.0f;
            return (int)lValue;
        }

        public partial class NotFoundException : Java.Lang.Exception
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    // The app's Assets/ folder beside its assembly.
    public partial class AssetManager : Java.Lang.Object
    {
        internal static AssetManager Shared { get; } = new AssetManager();

        static string Root
        {
            get
            {
                var lApp = Android.Host.Device.Current?.AppAssembly;
                return Path.Combine(Path.GetDirectoryName(lApp.Location), "Assets");
            }
        }

        public Stream Open(string fileName)
        {
            string lPath = Path.Combine(Root, fileName);
            if (!File.Exists(lPath)) throw new FileNotFoundException("asset not found: " + fileName, fileName);
            return File.OpenRead(lPath);
        }
    }
}
