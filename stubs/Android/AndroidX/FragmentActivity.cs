// Stand-in for the Android platform (AndroidX.Fragment.App, AndroidX.AppCompat.App): not the real SDK; see README.
namespace AndroidX.Fragment.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager _fragments;

        public FragmentManager SupportFragmentManager => _fragments ??= new FragmentManager(this);

        internal override void DispatchState() => _fragments?.DispatchState();

        internal FragmentManager SupportFragmentManagerOrNull => _fragments;
    }
}

namespace AndroidX.AppCompat.App
{
    public partial class AppCompatActivity : AndroidX.Fragment.App.FragmentActivity
    {
        public ActionBar SupportActionBar { get; } = new ActionBar();
    }

    // The AppCompat action bar; the screen has no title bar, so hiding it changes nothing shown.
    public partial class ActionBar : Java.Lang.Object
    {
        public void Hide() { }
    }
}
