/*
 * Registers the application object as its own activity lifecycle listener so that a shared
 * current-activity slot tracks the activity most recently created, started or resumed.
 * Registration happens in OnCreate and is removed in OnTerminate, and the other lifecycle
 * callbacks are left empty.
 */
using Android.App;
using Android.Runtime;

namespace TelveVex.Andro
{
    [Application]
    public class MainApplication : Application, Application.IActivityLifecycleCallbacks
    {
        /// <summary>
        /// Passes the native handle and its ownership mode unchanged to the base class.
        /// </summary>
        public MainApplication(System.IntPtr handle, JniHandleOwnership transer)
          : base(handle, transer)
        {
        }

        public override void OnCreate()
        {
            base.OnCreate();
            RegisterActivityLifecycleCallbacks(this);
        }

        public override void OnTerminate()
        {
            base.OnTerminate();
            UnregisterActivityLifecycleCallbacks(this);
        }

        public void OnActivityCreated(Activity activity, Android.OS.Bundle savedInstanceState)
        {
            // Set on create, start and resume so a new or returning activity replaces the previous
            // one in the slot; pause, stop and destroy leave it unchanged.
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityDestroyed(Activity activity)
        {
        }

        public void OnActivityPaused(Activity activity)
        {
        }

        public void OnActivityResumed(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivitySaveInstanceState(Activity activity, Android.OS.Bundle outState)
        {
        }

        public void OnActivityStarted(Activity activity)
        {
            Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity = activity;
        }

        public void OnActivityStopped(Activity activity)
        {
        }
    }
}
