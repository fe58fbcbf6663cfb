// Stand-in for the Android platform (Android.OS): not the real SDK; see README.
using System.Collections.Generic;

namespace Android.OS
{
    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }
        public Bundle(Bundle other) { if (other != null) PutAll(other); }

        public int Size() => _values.Count;
        public bool IsEmpty => _values.Count == 0;
        public ICollection<string> KeySet => _values.Keys;
        public bool ContainsKey(string key) => _values.ContainsKey(key);
        public void Remove(string key) => _values.Remove(key);
        public void Clear() => _values.Clear();
        public void PutAll(Bundle other) { foreach (var lPair in other._values) _values[lPair.Key] = lPair.Value; }

        internal void Put(string key, object value) => _values[key] = value;
        public object Get(string key) => _values.TryGetValue(key, out var lValue) ? lValue : null;

        T Get<T>(string key, T defaultValue) => _values.TryGetValue(key, out var lValue) && lValue is T lTyped ? lTyped : defaultValue;

        public void PutString(string key, string value) => Put(key, value);
        public void PutInt(string key, int value) => Put(key, value);
        public void PutLong(string key, long value) => Put(key, value);
        public void PutBoolean(string key, bool value) => Put(key, value);
        public void PutDouble(string key, double value) => Put(key, value);
        public void PutFloat(string key, float value) => Put(key, value);
        public void PutStringArray(string key, string[] value) => Put(key, value);
        public void PutBundle(string key, Bundle value) => Put(key, value);

        public string GetString(string key) => Get<string>(key, null);
        public string GetString(string key, string defaultValue) => Get(key, defaultValue);
        public int GetInt(string key) => Get(key, 0);
        public int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        public long GetLong(string key) => Get(key, 0L);
        public long GetLong(string key, long defaultValue) => Get(key, defaultValue);
        public bool GetBoolean(string key) => Get(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Get(key, defaultValue);
        public double GetDouble(string key) => Get(key, 0.0);
        public double GetDouble(string key, double defaultValue) => Get(key, defaultValue);
        public float GetFloat(string key) => Get(key, 0f);
        public float GetFloat(string key, float defaultValue) => Get(key, defaultValue);
        public string[] GetStringArray(string key) => Get<string[]>(key, null);
        public Bundle GetBundle(string key) => Get<Bundle>(key, null);
    }
}
