// Stand-in for the Android platform (Java.Util, Java.Interop, Java.Security): not the real SDK; see README.
using System;

namespace Java.Util
{
    public partial class TimeZone : Java.Lang.Object
    {
        public static TimeZone Default => new TimeZone();
    }

    public partial class Calendar : Java.Lang.Object
    {
        public static Calendar GetInstance(TimeZone zone) => new Calendar();
        public long TimeInMillis { get; set; } = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }
}

namespace Java.Interop
{
    // The project imports this namespace and calls nothing in it.
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false)]
    public partial class ExportAttribute : Attribute
    {
    }
}

namespace Java.Security
{
    // The project imports this namespace and calls nothing in it.
    public partial class SecureRandom : Java.Lang.Object
    {
    }
}
