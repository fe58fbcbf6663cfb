// Stand-in for the Android platform (Android.Content shared preferences): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Host;

namespace Android.Content
{
    public partial interface ISharedPreferences
    {
        bool Contains(string key);
        string GetString(string key, string defValue);
        int GetInt(string key, int defValue);
        float GetFloat(string key, float defValue);
        bool GetBoolean(string key, bool defValue);
        /// <summary>
        /// Unlike Android's SharedPreferences, this interface has no Apply, GetLong, GetAll or
        /// change listeners.
        /// </summary>
        ISharedPreferencesEditor Edit();
    }

    public partial interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutFloat(string key, float value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    // Typed values kept in <storage>/shared_prefs/<name>.xml, in the format Android writes.
    internal sealed partial class SharedPreferences : Java.Lang.Object, ISharedPreferences
    {
        static readonly Dictionary<string, SharedPreferences> _open = new Dictionary<string, SharedPreferences>();
        readonly string _path;
        readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        SharedPreferences(string path)
        {
            _path = path;
            if (File.Exists(path)) Load();
        }

        internal static SharedPreferences Open(string name)
        {
            string lPath = Path.Combine(Device.Current.StorageDir, "shared_prefs", name + ".xml");
            lock (_open)
            {
                if (!_open.TryGetValue(lPath, out var lPrefs)) _open[lPath] = lPrefs = new SharedPreferences(lPath);
                return lPrefs;
            }
        }

        void Load()
        {
            foreach (var lElement in XDocument.Load(_path).Root.Elements())
            {
                string lName = (string)lElement.Attribute("name");
                string lValue = (string)lElement.Attribute("value");
                var c = CultureInfo.InvariantCulture;
                // Only string, int, float and boolean entries are read, and long and string-set
                // entries, which Android also writes, are skipped.
                switch (lElement.Name.LocalName)
                {
                    case "string": _values[lName] = lElement.Value; break;
                    case "int": _values[lName] = int.Parse(lValue, c); break;
                    case "float": _values[lName] = float.Parse(lValue, c); break;
                    case "boolean": _values[lName] = bool.Parse(lValue); break;
                }
            }
        }

        void Save()
        {
            var lRoot = new XElement("map");
            foreach (var lPair in _values)
            {
                var c = CultureInfo.InvariantCulture;
                switch (lPair.Value)
                {
                    case string s: lRoot.Add(new XElement("string", new XAttribute("name", lPair.Key), s)); break;
                    case int i: lRoot.Add(new XElement("int", new XAttribute("name", lPair.Key), new XAttribute("value", i.ToString(c)))); break;
                    case float f: lRoot.Add(new XElement("float", new XAttribute("name", lPair.Key), new XAttribute("value", f.ToString("R", c)))); break;
                    case bool b: lRoot.Add(new XElement("boolean", new XAttribute("name", lPair.Key), new XAttribute("value", b ? "true" : "false"))); break;
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            using var lWriter = System.Xml.XmlWriter.Create(_path, new System.Xml.XmlWriterSettings { Indent = true, Encoding = new System.Text.UTF8Encoding(false) });
            new XDocument(new XDeclaration("1.0", "utf-8", "yes"), lRoot).Save(lWriter);
        }

        T Get<T>(string key, T defValue)
        {
            lock (_values)
            {
                if (!_values.TryGetValue(key, out var lValue)) return defValue;
                if (lValue is T lTyped) return lTyped;
                throw new InvalidCastException(lValue.GetType().Name + " cannot be cast to " + typeof(T).Name);
            }
        }

        public bool Contains(string key) { lock (_values) return _values.ContainsKey(key); }
        public string GetString(string key, string defValue) => Get(key, defValue);
        public int GetInt(string key, int defValue) => Get(key, defValue);
        public float GetFloat(string key, float defValue) => Get(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Get(key, defValue);
        public ISharedPreferencesEditor Edit() => new Editor(this);

        sealed partial class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            readonly SharedPreferences _owner;
            readonly Dictionary<string, object> _changes = new Dictionary<string, object>();
            readonly List<string> _removed = new List<string>();

            public Editor(SharedPreferences owner) { _owner = owner; }

            ISharedPreferencesEditor Put(string key, object value)
            {
                lock (_changes) _changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutString(string key, string value) => value == null ? Remove(key) : Put(key, value);
            public ISharedPreferencesEditor PutInt(string key, int value) => Put(key, value);
            public ISharedPreferencesEditor PutFloat(string key, float value) => Put(key, value);
            public ISharedPreferencesEditor PutBoolean(string key, bool value) => Put(key, value);
            public ISharedPreferencesEditor Remove(string key) { lock (_changes) _removed.Add(key); return this; }

            /// <summary>
            /// Removals run before puts, so a key that is both put and removed in one editor keeps
            /// its new value whatever the call order. On Android, the later call wins.
            /// </summary>
            public bool Commit()
            {
                lock (_owner._values)
                {
                    foreach (var lKey in _removed) _owner._values.Remove(lKey);
                    foreach (var lPair in _changes) _owner._values[lPair.Key] = lPair.Value;
                    _removed.Clear(); _changes.Clear();
                    _owner.Save();
                }
                // This is always true here: a failed write throws from Save instead of returning
                // false as Android's commit does.
                return true;
            }
        }
    }
}
