// Stand-in for the Android platform (Android.Content): not the real SDK; see README.
using Android.Host;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    public abstract partial class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NotificationService = "notification";
        public const string LocationService = "location";
        public const string InputMethodService = "input_method";

        public virtual string PackageName => Device.Current.PackageName;
        public virtual Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Shared;
        public virtual Android.Content.Res.AssetManager Assets => Android.Content.Res.AssetManager.Shared;
        public virtual Android.Content.PM.PackageManager PackageManager => Device.Current.PackageManager;
        public virtual ContentResolver ContentResolver => Device.Current.ContentResolver;

        /// <summary>
        /// The mode argument is ignored in this stub, which opens the named preferences whatever is
        /// passed; Android checks it.
        /// </summary>
        public virtual ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode) =>
            SharedPreferences.Open(name);

        public virtual void StartActivity(Intent intent) => Device.Current.StartActivity(this, intent, -1);

        public virtual Java.Lang.Object GetSystemService(string name) => Device.Current.GetSystemService(this, name);
    }

    public partial class ContextWrapper : Context
    {
    }
}
