// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    // The resource ids of every loaded assembly's Resource class (the R of a Xamarin app),
    // and the Resources/ folder that each assembly ships beside itself.
    internal static partial class ResourceTable
    {
        internal sealed partial class Entry
        {
            public int Id;
            public string Type;      // the nested class name, e.g. "Layout", "Id", "Drawable"
            public string Name;
            public Assembly Assembly;
            public bool IsPlatform;
        }

        static readonly object _lock = new object();
        static readonly HashSet<Assembly> _scanned = new HashSet<Assembly>();
        static readonly Dictionary<int, Entry> _byId = new Dictionary<int, Entry>();
        static readonly List<Entry> _entries = new List<Entry>();

        static Assembly _referencesLoaded;
        static int _assembliesSeen;

        // Reads the Resource classes of the assemblies loaded since the last scan.
        static void Scan()
        {
            lock (_lock)
            {
                var lApp = Android.Host.Device.Current?.AppAssembly;
                if (lApp != null && lApp != _referencesLoaded)
                {
                    _referencesLoaded = lApp;
                    foreach (var lRef in lApp.GetReferencedAssemblies())
                    {
                        try { Assembly.Load(lRef); } catch { }
                    }
                }
                var lAll = AppDomain.CurrentDomain.GetAssemblies();
                if (lAll.Length == _assembliesSeen) return;
                _assembliesSeen = lAll.Length;
                foreach (var lAssembly in lAll)
                {
                    if (!_scanned.Add(lAssembly)) continue;
                    string lName = lAssembly.GetName().Name ?? "";
                    if (lName.StartsWith("System") || lName.StartsWith("Microsoft") || lName == "netstandard" || lName == "mscorlib") continue;
                    Type[] lTypes;
                    try { lTypes = lAssembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { lTypes = e.Types.Where(t => t != null).ToArray(); }
                    catch { continue; }
                    foreach (var lType in lTypes)
                    {
                        if (lType.Name != "Resource" || lType.IsNested) continue;
                        bool lPlatform = lType.FullName == "Android.Resource";
                        foreach (var lNested in lType.GetNestedTypes())
                        {
                            foreach (var lField in lNested.GetFields(BindingFlags.Public | BindingFlags.Static))
                            {
                                if (lField.FieldType != typeof(int)) continue;
                                var lEntry = new Entry
                                {
                                    Id = (int)lField.GetValue(null),
                                    Type = lNested.Name,
                                    Name = lField.Name,
                                    Assembly = lAssembly,
                                    IsPlatform = lPlatform
                                };
                                _entries.Add(lEntry);
                                if (!_byId.ContainsKey(lEntry.Id) || lNested.Name != "Styleable") _byId[lEntry.Id] = lEntry;
                            }
                        }
                    }
                }
            }
        }

        public static Entry Find(int id)
        {
            lock (_lock)
            {
                if (_byId.TryGetValue(id, out var lEntry)) return lEntry;
            }
            Scan();
            lock (_lock)
            {
                return _byId.TryGetValue(id, out var lEntry) ? lEntry : null;
            }
        }

        // Android's resource type names ("anim", "drawable"...) to the Resource nested class names.
        static string ClassName(string type)
        {
            switch (type.ToLowerInvariant())
            {
                case "anim": return "Animation";
                case "attr": return "Attribute";
                case "dimen": return "Dimension";
                case "bool": return "Boolean";
                default: return type;
            }
        }

        // Entries of that type and name: the owner's (the assembly asking) first, then the app's,
        // then the other libraries'.
        public static List<Entry> FindByName(string type, string name, bool platform, Assembly owner = null)
        {
            string lClass = ClassName(type);
            for (int lPass = 0; lPass < 2; lPass++)
            {
                List<Entry> lFound;
                lock (_lock)
                {
                    lFound = _entries.Where(e => e.IsPlatform == platform
                        && string.Equals(e.Type, lClass, StringComparison.OrdinalIgnoreCase)
                        && (platform ? string.Equals(e.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase) : e.Name == name)).ToList();
                }
                if (lFound.Count > 0)
                {
                    var lApp = Android.Host.Device.Current?.AppAssembly;
                    return lFound.OrderBy(e => e.Assembly == owner ? 0 : e.Assembly == lApp ? 1 : 2).ToList();
                }
                if (lPass == 0) Scan();
            }
            return new List<Entry>();
        }

        public static int IdOf(string type, string name, bool platform = false, Assembly owner = null)
        {
            var lFound = FindByName(type, name, platform, owner);
            return lFound.Count > 0 ? lFound[0].Id : 0;
        }

        public static string NameOf(int id) => Find(id)?.Name;

        // The Resources/ folder beside an assembly (the app's when none is given).
        public static string ResourcesDir(Assembly assembly)
        {
            assembly = assembly ?? Android.Host.Device.Current?.AppAssembly;
            if (assembly == null || string.IsNullOrEmpty(assembly.Location)) return null;
            return Path.Combine(Path.GetDirectoryName(assembly.Location), "Resources");
        }

        // The assembly's own Resources folder first, then the app's.
        static List<string> ResourceDirs(Assembly assembly)
        {
            var lDirs = new List<string>();
            var lOwn = ResourcesDir(assembly);
            if (lOwn != null) lDirs.Add(lOwn);
            var lAppDir = ResourcesDir(null);
            if (lAppDir != null && !lDirs.Contains(lAppDir)) lDirs.Add(lAppDir);
            return lDirs;
        }

        // A resource file: Resources/<folder>*/<name>.<ext> (any qualifier, e.g. drawable-hdpi),
        // matched without regard to case as Xamarin lower-cases resource file names.
        public static string FindFile(Assembly assembly, string folder, string name, params string[] extensions)
        {
            // The shortest matching folder name always wins (drawable before drawable-hdpi),
            // whereas Android picks the qualifier that best fits the device configuration.
            foreach (var lDir in ResourceDirs(assembly))
            {
                if (!Directory.Exists(lDir)) continue;
                foreach (var lSub in Directory.GetDirectories(lDir).OrderBy(d => d.Length))
                {
                    string lSubName = Path.GetFileName(lSub);
                    if (lSubName != folder && !lSubName.StartsWith(folder + "-")) continue;
                    foreach (var lFile in Directory.GetFiles(lSub))
                    {
                        string lFileName = Path.GetFileName(lFile);
                        foreach (var lExt in extensions)
                        {
                            if (string.Equals(lFileName, name + lExt, StringComparison.OrdinalIgnoreCase)) return lFile;
                        }
                    }
                }
            }
            return null;
        }

        // Resources/values*/*.xml of an assembly's folder (and the app's): the named value.
        public static string FindValue(Assembly assembly, string kind, string name)
        {
            foreach (var lDir in ResourceDirs(assembly))
            {
                // Only the unqualified values folder is read; Android would also pick from
                // qualified folders such as values-night by configuration.
                string lValues = Path.Combine(lDir, "values");
                if (!Directory.Exists(lValues)) continue;
                foreach (var lFile in Directory.GetFiles(lValues, "*.xml"))
                {
                    var lDoc = System.Xml.Linq.XDocument.Load(lFile);
                    foreach (var lElement in lDoc.Root.Elements(kind))
                    {
                        if ((string)lElement.Attribute("name") == name) return lElement.Value;
                    }
                }
            }
            return null;
        }
    }
}
