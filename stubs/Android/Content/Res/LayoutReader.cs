// Stand-in for the Android platform (Android.Content.Res): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

namespace Android.Content.Res
{
    // Reads Resources/layout/<name>.xml of the assembly whose Resource.Layout holds the id into
    // views (the part aapt and the inflater play on Android).
    internal static partial class LayoutReader
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        static readonly string[] ShortNamespaces = { "Android.Widget", "Android.Views", "Android.Webkit" };
        static readonly Dictionary<string, Type> _typeCache = new Dictionary<string, Type>();

        public static View Read(Context context, int layoutId, ViewGroup root)
        {
            var lEntry = ResourceTable.Find(layoutId);
            if (lEntry == null || lEntry.Type != "Layout")
                throw new Resources.NotFoundException("Resource ID #0x" + layoutId.ToString("x") + " is not a layout");
            string lFile = ResourceTable.FindFile(lEntry.Assembly, "layout", lEntry.Name, ".xml");
            if (lFile == null)
                throw new InflateException("Layout file not found: Resources/layout/" + lEntry.Name + ".xml");
            var lDoc = XDocument.Load(lFile, LoadOptions.SetLineInfo);
            return CreateTree(context, lEntry.Assembly, lEntry.Name, lDoc.Root, root);
        }

        static View CreateTree(Context context, Assembly assembly, string layoutName, XElement element, ViewGroup parent)
        {
            // Only the id of an include tag is carried over here; Android's inflater also lets the
            // tag override the included root's layout_ attributes and visibility.
            if (element.Name.LocalName == "include")
            {
                string lLayout = Attr(element, "layout", false);
                int lId = ResourceTable.IdOf("Layout", lLayout?.Substring(lLayout.IndexOf('/') + 1) ?? "", false, assembly);
                if (lId == 0) throw new InflateException(Where(layoutName, element) + "You must specify a valid layout reference.");
                var lIncluded = Read(context, lId, parent);
                string lIncludeId = Attr(element, "id");
                if (lIncludeId != null) lIncluded.Id = ResolveId(lIncludeId, assembly, layoutName, element);
                return lIncluded;
            }

            // A merge or requestFocus tag has no view class, so it fails here with Error inflating
            // class; Android's inflater handles both.
            var lView = CreateView(context, layoutName, element);
            ApplyAttributes(lView, assembly, layoutName, element);
            // Only layout_width and layout_height reach the parameters; Android also reads other
            // layout_ attributes such as margins, weight and gravity.
            if (parent != null) lView.LayoutParameters = CreateLayoutParams(parent, element);

            if (lView is ViewGroup lGroup)
            {
                foreach (var lChildElement in element.Elements())
                {
                    var lChild = CreateTree(context, assembly, layoutName, lChildElement, lGroup);
                    lGroup.AddView(lChild, lChild.LayoutParameters);
                }
            }
            return lView;
        }

        static View CreateView(Context context, string layoutName, XElement element)
        {
            string lName = element.Name.LocalName;
            Type lType = FindViewType(lName);
            if (lType == null)
                throw new InflateException(Where(layoutName, element) + "Error inflating class " + lName);
            var lAttrs = new XmlAttributeSet(element);
            var lCtor = lType.GetConstructor(new[] { typeof(Context), typeof(IAttributeSet) });
            if (lCtor != null) return (View)Invoke(lCtor, new object[] { context, lAttrs });
            // Without a (Context, IAttributeSet) constructor this falls back to one taking only
            // Context; Android requires the two-argument constructor.
            lCtor = lType.GetConstructor(new[] { typeof(Context) });
            if (lCtor != null) return (View)Invoke(lCtor, new object[] { context });
            throw new InflateException(Where(layoutName, element) + "Error inflating class " + lName + ": no constructor (Context, IAttributeSet)");
        }

        static object Invoke(ConstructorInfo ctor, object[] args)
        {
            // A constructor's exception is rethrown as it is, stack kept; Android's inflater wraps
            // it in an InflateException.
            try { return ctor.Invoke(args); }
            catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
        }

        // Short names are Android's own views; a dotted name is matched to a view class by its
        // full name, else by its last part.
        static Type FindViewType(string name)
        {
            lock (_typeCache)
            {
                if (_typeCache.TryGetValue(name, out var lCached)) return lCached;
            }
            Type lFound = null;
            var lAndroid = typeof(View).Assembly;
            if (!name.Contains('.'))
            {
                foreach (var lNs in ShortNamespaces)
                {
                    lFound = lAndroid.GetType(lNs + "." + name);
                    if (lFound != null) break;
                }
            }
            else
            {
                string lLast = name.Substring(name.LastIndexOf('.') + 1);
                var lCandidates = new List<Type>();
                foreach (var lAssembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    string lAsmName = lAssembly.GetName().Name ?? "";
                    if (lAsmName.StartsWith("System") || lAsmName.StartsWith("Microsoft")) continue;
                    Type[] lTypes;
                    try { lTypes = lAssembly.GetTypes(); }
                    catch (ReflectionTypeLoadException e) { lTypes = e.Types.Where(t => t != null).ToArray(); }
                    catch { continue; }
                    foreach (var lType in lTypes)
                    {
                        if (!typeof(View).IsAssignableFrom(lType) || lType.IsAbstract) continue;
                        if (string.Equals(lType.FullName, name, StringComparison.OrdinalIgnoreCase)) { lFound = lType; break; }
                        if (string.Equals(lType.Name, lLast, StringComparison.OrdinalIgnoreCase)) lCandidates.Add(lType);
                    }
                    if (lFound != null) break;
                }
                if (lFound == null && lCandidates.Count > 0)
                    lFound = lCandidates.FirstOrDefault(t => t.Assembly != lAndroid) ?? lCandidates[0];
            }
            if (lFound != null && !typeof(View).IsAssignableFrom(lFound)) lFound = null;
            lock (_typeCache)
            {
                _typeCache[name] = lFound;
            }
            return lFound;
        }

        static void ApplyAttributes(View view, Assembly assembly, string layoutName, XElement element)
        {
            string lValue;
            if ((lValue = Attr(element, "id")) != null) view.Id = ResolveId(lValue, assembly, layoutName, element);
            if ((lValue = Attr(element, "visibility")) != null)
                view.Visibility = lValue == "gone" ? ViewStates.Gone : lValue == "invisible" ? ViewStates.Invisible : ViewStates.Visible;
            if ((lValue = Attr(element, "enabled")) != null) view.Enabled = lValue != "false";
            if ((lValue = Attr(element, "background")) != null) ApplyBackground(view, assembly, lValue);

            if (view is TextView lText)
            {
                // An @string name that FindValue gives null for leaves the reference text itself
                // as the text; aapt stops the build instead.
                if ((lValue = Attr(element, "text")) != null) lText.Text = ResolveString(assembly, lValue);
                if ((lValue = Attr(element, "hint")) != null) lText.Hint = ResolveString(assembly, lValue);
                if ((lValue = Attr(element, "imeOptions")) != null) lText.ImeOptions = ParseImeAction(lValue);
            }
            if (view is CompoundButton lCompound && (lValue = Attr(element, "checked")) != null)
                lCompound.Checked = lValue == "true";
            if (view is LinearLayout lLinear && (lValue = Attr(element, "orientation")) != null)
                lLinear.Orientation = lValue == "vertical" ? Orientation.Vertical : Orientation.Horizontal;
            if (view is ImageView lImage && (lValue = Attr(element, "src")) != null)
            {
                var lRef = ParseReference(lValue);
                if (lRef.HasValue && (lRef.Value.type == "drawable" || lRef.Value.type == "mipmap"))
                    lImage.SetImageDrawable(Resources.LoadDrawable(assembly, lRef.Value.name));
            }
        }

        static void ApplyBackground(View view, Assembly assembly, string value)
        {
            var lRef = ParseReference(value);
            if (lRef.HasValue && (lRef.Value.type == "drawable" || lRef.Value.type == "mipmap"))
            {
                view.Background = Resources.LoadDrawable(assembly, lRef.Value.name);
                return;
            }
            var lColor = Resources.ParseColorValue(assembly, value);
            if (lColor.HasValue) view.SetBackgroundColor(lColor.Value);
        }

        /// <summary>
        /// Only the first known action counts and flags such as flagNoExtractUi are dropped;
        /// Android combines the action with its flags.
        /// </summary>
        static ImeAction ParseImeAction(string value)
        {
            foreach (var lPart in value.Split('|'))
            {
                switch (lPart.Trim())
                {
                    case "actionSearch": return ImeAction.Search;
                    case "actionDone": return ImeAction.Done;
                    case "actionGo": return ImeAction.Go;
                    case "actionSend": return ImeAction.Send;
                    case "actionNext": return ImeAction.Next;
                }
            }
            return ImeAction.Unspecified;
        }

        // "@+id/x" or "@id/x": Resource.Id.x of the layout's own assembly, else of another that has
        // it (an error when none has, as aapt makes it); "@android:id/x": the platform's id.
        static int ResolveId(string value, Assembly assembly, string layoutName, XElement element)
        {
            bool lPlatform = value.StartsWith("@android:id/");
            string lName = value.Substring(value.IndexOf('/') + 1);
            int lId = ResourceTable.IdOf("Id", lName, lPlatform, assembly);
            if (lId == 0)
                throw new InflateException(Where(layoutName, element) + "No resource found that matches the given name (at 'id' with value '" + value + "'): Resource.Id." + lName + " is missing.");
            return lId;
        }

        static string ResolveString(Assembly assembly, string value)
        {
            if (value.StartsWith("@string/"))
                return ResourceTable.FindValue(assembly, "string", value.Substring(8)) ?? value;
            // Only these three escapes are undone; Android also handles others, such as tab and
            // unicode escapes.
            return value.Replace("\\n", "\n").Replace("\\'", "'").Replace("\\\"", "\"");
        }

        static (string type, string name)? ParseReference(string value)
        {
            if (!value.StartsWith("@") || value.StartsWith("@android:")) return null;
            int lSlash = value.IndexOf('/');
            if (lSlash < 0) return null;
            return (value.Substring(1, lSlash - 1).TrimStart('+'), value.Substring(lSlash + 1));
        }

        static ViewGroup.LayoutParams CreateLayoutParams(ViewGroup parent, XElement element) =>
            parent.CreateLayoutParams(ParseSize(Attr(element, "layout_width")), ParseSize(Attr(element, "layout_height")));

        static int ParseSize(string value)
        {
            // A missing layout_width or layout_height counts as wrap_content here; Android's
            // inflater throws when either is absent.
            if (value == null || value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            return Resources.ParseDimension(value);
        }

        static string Attr(XElement element, string name, bool android = true) =>
            (string)element.Attribute(android ? AndroidNs + name : (XName)name);

        static string Where(string layoutName, XElement element) =>
            "Binary XML file layout/" + layoutName + ".xml line #" + ((IXmlLineInfo)element).LineNumber + ": ";

        sealed partial class XmlAttributeSet : Java.Lang.Object, IAttributeSet
        {
            /// <summary>
            /// The element is ignored, so a view built with this set reads no attributes through
            /// it, unlike Android's AttributeSet.
            /// </summary>
            public XmlAttributeSet(XElement element) { }
        }
    }
}

namespace Android.Views
{
    public partial class InflateException : Java.Lang.Exception
    {
        public InflateException(string message) : base(message) { }
    }
}
