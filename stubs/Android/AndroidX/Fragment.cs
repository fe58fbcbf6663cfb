// Stand-in for the Android platform (AndroidX.Fragment.App): not the real SDK; see README.
using System;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class Fragment : Java.Lang.Object
    {
        // 0 initializing, 1 created, 2 view created (activity created), 3 started, 4 resumed.
        internal const int Initializing = 0, Created = 1, ActivityCreated = 2, Started = 3, Resumed = 4;
        internal int State;
        internal FragmentManager Manager;
        internal int ContainerId;
        internal bool Added;
        FragmentManager _childManager;

        public Fragment() { }
        protected Fragment(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public FragmentActivity Activity => Manager?.HostActivity;
        public Context Context => Activity;
        public View View { get; internal set; }
        public Bundle Arguments { get; set; }
        public string Tag { get; internal set; }
        public int Id => ContainerId;
        public bool IsAdded => Added && Manager != null;
        public bool IsDetached { get; internal set; }
        public bool IsHidden { get; internal set; }
        public bool IsRemoving { get; internal set; }
        public bool IsResumed => State == Resumed;
        public bool IsVisible => IsAdded && !IsHidden && View != null && View.Parent != null && View.Visibility == ViewStates.Visible;
        public bool HasOptionsMenu { get; set; }
        public bool MenuVisibility { get; private set; } = true;
        public virtual bool UserVisibleHint { get; set; } = true;
        public bool RetainInstance { get; set; }
        public FragmentManager FragmentManager => Manager;
        public FragmentManager ParentFragmentManager => Manager ?? throw new InvalidOperationException("Fragment " + this + " not associated with a fragment manager.");
        public FragmentManager ChildFragmentManager => _childManager ??= new FragmentManager(this);
        public Fragment ParentFragment => Manager?.HostFragment;
        public Android.Content.Res.Resources Resources => RequireContext().Resources;
        public LayoutInflater LayoutInflater => LayoutInflater.From(Activity);

        public FragmentActivity RequireActivity() => Activity ?? throw new InvalidOperationException("Fragment " + this + " not attached to an activity.");
        public Context RequireContext() => RequireActivity();
        public View RequireView() => View ?? throw new InvalidOperationException("Fragment " + this + " did not return a View from onCreateView().");

        public void SetHasOptionsMenu(bool hasMenu) => HasOptionsMenu = hasMenu;
        public virtual void SetMenuVisibility(bool menuVisible) => MenuVisibility = menuVisible;

        public string GetString(int resId) => RequireContext().GetString(resId);

        public static Fragment Instantiate(Context context, string fname) => Instantiate(context, fname, null);
        public static Fragment Instantiate(Context context, string fname, Bundle args)
        {
            var lType = AppDomain.CurrentDomain.GetAssemblies()
                .Select(a => a.GetType(fname, false))
                .FirstOrDefault(t => t != null);
            if (lType == null) throw new InvalidOperationException("Unable to instantiate fragment " + fname + ": make sure class name exists");
            var lFragment = (Fragment)Activator.CreateInstance(lType);
            if (args != null) lFragment.Arguments = args;
            return lFragment;
        }

        public virtual void OnAttach(Context context) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnHiddenChanged(bool hidden) { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public virtual void OnSaveInstanceState(Bundle outState) { }

        public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
        public virtual void OnPrepareOptionsMenu(IMenu menu) { }
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

        public void StartActivity(Intent intent) => RequireActivity().StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) =>
            Android.Host.Device.Current.StartActivity(RequireActivity(), intent, requestCode, this);

        // Children follow this fragment's state.
        internal void DispatchChildren() => _childManager?.DispatchState();
        internal bool HasChildManager => _childManager != null;
        internal FragmentManager ChildManagerOrNull => _childManager;
    }
}
