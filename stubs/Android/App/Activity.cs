// Stand-in for the Android platform (Android.App): not the real SDK; see README.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Host;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public enum Result { Canceled = 0, Ok = -1 }

    public partial class Activity : ContextWrapper
    {
        // Lifecycle state as the device moves the activity: 0 new, 1 created, 2 started, 3 resumed, -1 destroyed.
        internal int State;
        internal bool IsFinishing;
        internal Activity ResultTo;
        internal int RequestCode = -1;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;
        internal readonly List<Activity> PendingResults = new List<Activity>();
        // The window's content view (android.R.id.content), which SetContentView fills.
        internal ViewGroup ContentRoot;
        MenuInflater _menuInflater;

        public Intent Intent { get; set; }
        public virtual string Title { get; set; }
        public IWindowManager WindowManager { get; } = new WindowManager();
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        // An AppCompat activity (the app's AppCompat theme) has no framework action bar.
        public ActionBar ActionBar => this is AndroidX.AppCompat.App.AppCompatActivity ? null : _actionBar;
        readonly ActionBar _actionBar = new ActionBar();
        internal MenuInflater MenuInflater => _menuInflater ??= new MenuInflater();

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }

        public virtual void OnBackPressed() => Finish();

        public virtual void OpenOptionsMenu() => Device.Current.OpenOptionsMenu(this);

        public virtual void SetContentView(int layoutResID)
        {
            EnsureContentRoot().RemoveAllViews();
            LayoutInflater.From(this).Inflate(layoutResID, ContentRoot, true);
        }

        internal ViewGroup EnsureContentRoot()
        {
            if (ContentRoot == null) ContentRoot = new ViewGroup(this) { Id = Android.Resource.Id.Content };
            return ContentRoot;
        }

        public View FindViewById(int id) => EnsureContentRoot().FindViewById(id);
        public T FindViewById<T>(int id) where T : View => EnsureContentRoot().FindViewById<T>(id);

        public void RunOnUiThread(Action action)
        {
            if (Device.IsUiThread) action();
            else Device.Current.Post(action);
        }

        public virtual void Finish()
        {
            if (IsFinishing) return;
            IsFinishing = true;
            Device.Current.FinishActivity(this);
        }

        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }

        public virtual void StartActivityForResult(Intent intent, int requestCode) =>
            Device.Current.StartActivity(this, intent, requestCode);

        // Transitions and window features are accepted; the text screen has neither.
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        public bool RequestWindowFeature(WindowFeatures featureId) => true;

        // Entry points for the device (the lifecycle methods are protected, as on Android).
        internal void PerformCreate() { OnCreate(null); State = 1; DispatchState(); }
        internal void PerformStart() { OnStart(); State = 2; DispatchState(); }
        internal void PerformResume() { OnResume(); State = 3; DispatchState(); }
        internal void PerformPause() { State = 2; DispatchState(); OnPause(); }
        internal void PerformStop() { State = 1; DispatchState(); OnStop(); }
        internal void PerformDestroy() { State = 0; DispatchState(); OnDestroy(); State = -1; }
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) =>
            OnActivityResult(requestCode, resultCode, data);

        // Fragment hosts (FragmentActivity) bring their fragments to the activity's state.
        internal virtual void DispatchState() { }
    }

    // The framework action bar; the screen has no title bar, so hiding it changes nothing shown.
    public partial class ActionBar : Java.Lang.Object
    {
        public void Hide() { }
    }
}
