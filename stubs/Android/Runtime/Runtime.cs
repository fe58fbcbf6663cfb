// Stand-in for the Android platform (Android.Runtime): not the real SDK; see README.
using System;

namespace Android.Runtime
{
    public enum JniHandleOwnership { DoNotTransfer = 0 }

    // What the Java-side interfaces (listeners, callbacks) extend.
    public partial interface IJavaObject : IDisposable
    {
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public partial class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { }
        public bool IsApplication { get; set; }
    }

    public static partial class ResourceIdManager
    {
        // The ids are the committed Resource.Designer.cs values; nothing to update.
        public static void UpdateIdValues() { }
    }
}
