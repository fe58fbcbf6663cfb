// Stand-in for the Android platform (Android.OS): not the real SDK; see README.
using System.Collections.Generic;

namespace Android.OS
{
    // Keys and values, as intents carry their extras.
    public sealed partial class Bundle : Java.Lang.Object
    {
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public Bundle() { }
        /// <summary>
        /// The copy constructor and the typed getters are internal here, while Android's Bundle
        /// offers them publicly.
        /// </summary>
        internal Bundle(Bundle other) { foreach (var lPair in other._values) _values[lPair.Key] = lPair.Value; }

        internal ICollection<string> KeySet => _values.Keys;
        internal bool ContainsKey(string key) => _values.ContainsKey(key);
        internal void Put(string key, object value) => _values[key] = value;
        internal object Get(string key) => _values.TryGetValue(key, out var lValue) ? lValue : null;

        T Get<T>(string key, T defaultValue) => _values.TryGetValue(key, out var lValue) && lValue is T lTyped ? lTyped : defaultValue;

        internal string GetString(string key) => Get<string>(key, null);
        internal int GetInt(string key, int defaultValue) => Get(key, defaultValue);
        internal double GetDouble(string key, double defaultValue) => Get(key, defaultValue);
    }
}
