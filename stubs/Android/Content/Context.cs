// Stand-in for the Android platform (Android.Content): not the real SDK; see README.
using System;
using Android.Host;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0, WorldReadable = 1, WorldWriteable = 2, Append = 32768, MultiProcess = 4 }

    public abstract partial class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";
        public const string ConnectivityService = "connectivity";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";
        public const string TelephonyService = "phone";
        public const string VibratorService = "vibrator";
        public const string DownloadService = "download";

        protected Context() { }
        protected Context(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public virtual Context ApplicationContext => Device.Current?.Application;
        public virtual string PackageName => Device.Current?.PackageName ?? "";

        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
            SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Device.Current.StartActivity(this, intent, -1);
        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual void SendBroadcast(Intent intent) => Device.Current.SendBroadcast(this, intent);

        public virtual Java.IO.File FilesDir => new Java.IO.File(Device.Current.StorageDir);
        public virtual Java.IO.File CacheDir => new Java.IO.File(System.IO.Path.Combine(Device.Current.StorageDir, "cache"));

        public virtual Java.Lang.Object GetSystemService(string name) => Device.Current.GetSystemService(this, name);
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        protected ContextWrapper(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }

        public Context BaseContext { get; private set; }
    }
}
