// Stand-in for the Android platform (AndroidX.Fragment.App, AndroidX.AppCompat.App): not the real SDK; see README.
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;

namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Activity
    {
        FragmentManager _fragments;

        public FragmentActivity() { }
        protected FragmentActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this);

        internal override void DispatchState() => _fragments?.DispatchState();

        internal FragmentManager SupportFragmentManagerOrNull => _fragments;

        public override void OnBackPressed()
        {
            if (_fragments != null && _fragments.PopBackStackImmediate()) return;
            base.OnBackPressed();
        }

        public virtual void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public AppCompatActivity() { }
        protected AppCompatActivity(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }

        public ActionBar SupportActionBar { get; } = new ActionBar();
    }

    // The AppCompat action bar; only shown/hidden and title are kept.
    public partial class ActionBar : Java.Lang.Object
    {
        public bool IsShowing { get; private set; } = true;
        public void Hide() => IsShowing = false;
        public void Show() => IsShowing = true;
        public string Title { get; set; }
        public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) { }
        public void SetHomeButtonEnabled(bool enabled) { }
    }
}
