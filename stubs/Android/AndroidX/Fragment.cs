// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    // A part of a screen with its own lifecycle, which follows its host's (activity or parent fragment).
    public partial class Fragment : Java.Lang.Object
    {
        // 0 initializing, 1 created, 2 view created (activity created), 3 started, 4 resumed.
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;
        internal int State;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal bool Added;
        internal string Tag;
        public View View { get; internal set; }
        internal bool MenuVisibility = true;
        FragmentManager _childManager;

        public FragmentActivity Activity => Manager?.HostActivity;
        public bool IsDetached { get; internal set; }
        public bool HasOptionsMenu { get; set; }
        public FragmentManager ChildFragmentManager => _childManager ??= new FragmentManager(this);
        public Android.Content.Res.Resources Resources =>
            (Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to a context.")).Resources;

        public static Fragment Instantiate(Context context, string fname, Bundle args)
        {
            var lType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fname, false))
                .FirstOrDefault(t => t != null);
            if (lType == null) throw new InvalidOperationException("Unable to instantiate fragment " + fname + ": make sure class name exists");
            // The args bundle is ignored here, and the fragment is made by its parameterless
            // constructor. AndroidX Fragment.instantiate sets a non-null args bundle as the new
            // fragment's arguments.
            return (Fragment)Activator.CreateInstance(lType);
        }

        /// <summary>
        /// These bodies are empty, and nothing checks that overrides call them. AndroidX throws
        /// SuperNotCalledException when an override of onCreate, onStart or the like skips the base
        /// call.
        /// </summary>
        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroy() { }
        public virtual void OnLowMemory() { }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void StartActivity(Intent intent) =>
            (Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to Activity")).StartActivity(intent);

        // Children follow this fragment's state.
        internal void DispatchChildren() => _childManager?.DispatchState();
        internal FragmentManager ChildManagerOrNull => _childManager;
    }
}
