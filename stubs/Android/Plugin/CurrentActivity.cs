// Stand-in for the Plugin.CurrentActivity library: not the real library; see README.
using Android.App;

namespace Plugin.CurrentActivity
{
    public static partial class CrossCurrentActivity
    {
        static readonly ICurrentActivity _current = new CurrentActivityImplementation();

        public static ICurrentActivity Current => _current;
    }

    public partial interface ICurrentActivity
    {
        Activity Activity { get; set; }
    }

    public partial class CurrentActivityImplementation : ICurrentActivity
    {
        public Activity Activity { get; set; }
    }
}
