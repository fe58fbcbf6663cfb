// Stand-in for the Android platform (Android.Content): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.OS;

namespace Android.Content
{
    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        SingleTop = 0x20000000,
        ClearTask = 0x00008000,
        NoHistory = 0x40000000,
        NoAnimation = 0x00010000,
        ReorderToFront = 0x00020000,
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionCall = "android.intent.action.CALL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendto = "android.intent.action.SENDTO";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";

        Bundle _extras;

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        public Intent(Context packageContext, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            Action = other.Action; Data = other.Data; Type = other.Type; ComponentType = other.ComponentType;
            Flags = other.Flags;
            if (other._extras != null) _extras = new Bundle(other._extras);
        }

        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ActivityFlags Flags { get; set; }
        // The class the intent names (explicit intent); null for an intent to another app.
        public Type ComponentType { get; set; }
        public ComponentName Component => ComponentType == null ? null : new ComponentName(ComponentType);
        public Bundle Extras => _extras == null ? null : new Bundle(_extras);

        Bundle E => _extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetData(Android.Net.Uri data) { Data = data; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetClass(Context context, Type type) { ComponentType = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { E.PutString(name, value); return this; }
        public Intent PutExtra(string name, int value) { E.PutInt(name, value); return this; }
        public Intent PutExtra(string name, long value) { E.PutLong(name, value); return this; }
        public Intent PutExtra(string name, bool value) { E.PutBoolean(name, value); return this; }
        public Intent PutExtra(string name, double value) { E.PutDouble(name, value); return this; }
        public Intent PutExtra(string name, float value) { E.PutFloat(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { E.PutStringArray(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { E.PutBundle(name, value); return this; }
        public Intent PutExtra(string name, Intent value) { E.Put(name, value); return this; }
        public Intent PutExtras(Bundle extras) { E.PutAll(extras); return this; }

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public long GetLongExtra(string name, long defaultValue) => _extras == null ? defaultValue : _extras.GetLong(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras == null ? defaultValue : _extras.GetBoolean(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => _extras == null ? defaultValue : _extras.GetDouble(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => _extras?.GetStringArray(name);
        public Bundle GetBundleExtra(string name) => _extras?.GetBundle(name);

        public static Intent CreateChooser(Intent target, string title)
        {
            var lChooser = new Intent(ActionChooser);
            lChooser.PutExtra(ExtraIntent, target);
            if (title != null) lChooser.PutExtra(ExtraTitle, title);
            return lChooser;
        }

        // One line for the device's report of an intent handed to another app.
        public string Describe()
        {
            var lParts = new List<string>();
            if (Action != null) lParts.Add(Action);
            if (Data != null) lParts.Add(Data.ToString());
            if (Type != null) lParts.Add("type=" + Type);
            if (_extras != null)
                foreach (var lKey in _extras.KeySet)
                {
                    var lValue = _extras.Get(lKey);
                    string lText = lValue is Intent lInner ? "{" + lInner.Describe() + "}"
                        : lValue is string[] lArray ? "[" + string.Join(", ", lArray) + "]"
                        : Convert.ToString(lValue, System.Globalization.CultureInfo.InvariantCulture);
                    lParts.Add(lKey + "=" + lText);
                }
            return string.Join(" ", lParts);
        }
    }

    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(Context context, Type type) : this(type) { }
        public ComponentName(Type type) { ClassName = type.FullName; PackageName = Android.Host.Device.Current?.PackageName; }
        public ComponentName(string packageName, string className) { PackageName = packageName; ClassName = className; }

        public string PackageName { get; }
        public string ClassName { get; }
    }
}
