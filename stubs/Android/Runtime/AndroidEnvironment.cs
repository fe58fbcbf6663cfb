// Stand-in for the Android platform (Android.Runtime): not the real SDK; see README.
using System;

namespace Android.Runtime
{
    public static partial class AndroidEnvironment
    {
        // Raised by the device for an exception that escapes the app's code on the UI thread.
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Raise(Exception exception)
        {
            var lHandler = UnhandledExceptionRaiser;
            if (lHandler == null) return false;
            var lArgs = new RaiseThrowableEventArgs(exception);
            lHandler(null, lArgs);
            return lArgs.Handled;
        }
    }

    public partial class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e) { Exception = e; }
        public Exception Exception { get; }
        public bool Handled { get; set; }
    }
}
