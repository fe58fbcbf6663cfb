// Stand-in for the Android platform (Android.Content.PM): not the real SDK; see README.
using System.IO;
using System.Xml.Linq;
using Android.Host;

namespace Android.Content.PM
{
    // The app's package: its name and version from Properties/AndroidManifest.xml beside the app assembly.
    public partial class PackageManager : Java.Lang.Object
    {
        internal PackageManager() { }

        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            string lPath = Device.Current.ManifestPath;
            if (!File.Exists(lPath))
                throw new FileNotFoundException("AndroidManifest.xml not found beside the app assembly", lPath);
            XNamespace lAndroid = "http://schemas.android.com/apk/res/android";
            var lRoot = XDocument.Load(lPath).Root;
            if ((string)lRoot.Attribute("package") != packageName)
                throw new NameNotFoundException(packageName);
            return new PackageInfo { VersionName = (string)lRoot.Attribute(lAndroid + "versionName") };
        }

        public partial class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; set; }
    }
}
