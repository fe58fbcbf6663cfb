/*
 * Reports app and device facts for the owning Activity through IAppInfo: the package version name,
 * the Android ID, the OS release, the model, a tablet guess from the physical screen size and the
 * GPS provider state. Each property queries the platform on every read, and nothing is cached.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Provider;
using Android.Util;
using Android.Locations;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class androAppInfo : IAppInfo
    {
        public readonly Activity owner;

        public androAppInfo(Activity owner)
        {
            this.owner = owner;
        }

        #region Metodi Pubblici

        public string AppVersion
        {
            get { return owner.PackageManager.GetPackageInfo(owner.PackageName, 0).VersionName; }
        }

        public string DeviceId
        {
            get { return Android.Provider.Settings.Secure.GetString(owner.ContentResolver, Android.Provider.Settings.Secure.AndroidId); }
        }

        public string OSVersion
        {
            get { return Build.VERSION.Release; }
        }

        public string DeviceType
        {
            get { return "Android"; }
        }

        public string Model
        {
            get { return Build.Model; }

        }

        public bool IsTablet
        {
            get
            {
                DisplayMetrics dm = owner.Resources.DisplayMetrics;
                // Pixels divided by dots per inch give inches per side. For example, 1080x1920 at
                // 420 dpi on both axes is about 2.57 by 4.57 inches, a 5.24-inch diagonal, which
                // is under the 6-inch threshold and so not a tablet.
                float x = dm.WidthPixels / dm.Xdpi;

                float y = dm.HeightPixels / dm.Ydpi;

                double screenInches = Math.Sqrt(Math.Pow(x, 2) + Math.Pow(y, 2));

                return (screenInches >= 6);
            }
        }

        public bool IsGpsEnabled
        {
            get
            {
                LocationManager manager = (LocationManager)owner.GetSystemService(Context.LocationService);
                try
                {
                    // Any exception from the provider query reports GPS as off.
                    return manager.IsProviderEnabled(LocationManager.GpsProvider);
                }
                catch { return false; }

            }
        }

        #endregion
    }
}
