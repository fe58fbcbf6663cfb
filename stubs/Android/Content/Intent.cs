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
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionDial = "android.intent.action.DIAL";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ExtraEmail = "android.intent.extra.EMAIL";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        Bundle _extras;

        public Intent(string action) { Action = action; }
        public Intent(string action, Android.Net.Uri uri) { Action = action; Data = uri; }
        /// <summary>
        /// The package context is ignored in this stub; Android takes its package name to build the
        /// component the intent names.
        /// </summary>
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

        Bundle E => _extras ??= new Bundle();

        /// <summary>
        /// Data is kept in this stub; Android's setType clears any data set before, so the intent
        /// then has only the type.
        /// </summary>
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent PutExtra(string name, string value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { E.Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { E.Put(name, value); return this; }

        public bool HasExtra(string name) => _extras != null && _extras.ContainsKey(name);
        public string GetStringExtra(string name) => _extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => _extras == null ? defaultValue : _extras.GetInt(name, defaultValue);
        public double GetDoubleExtra(string name, double defaultValue) => _extras == null ? defaultValue : _extras.GetDouble(name, defaultValue);

        public static Intent CreateChooser(Intent target, string title)
        {
            var lChooser = new Intent(ActionChooser);
            lChooser.E.Put(ExtraIntent, target);
            if (title != null) lChooser.E.Put(ExtraTitle, title);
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
}
