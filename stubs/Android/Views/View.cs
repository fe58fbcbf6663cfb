// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using System;
using System.Text;
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public partial class View : Java.Lang.Object
    {
        public const int NoId = -1;

        public View(Context context) { Context = context; }

        public Context Context { get; private set; }
        public virtual int Id { get; set; } = NoId;
        public Java.Lang.Object Tag { get; set; }
        public virtual ViewStates Visibility { get; set; } = ViewStates.Visible;
        public virtual bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public IViewParent Parent { get; internal set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Drawable Background { get; set; }
        /// <summary>
        /// Stays 0 here unless a subclass sets it; Android sets it at layout.
        /// </summary>
        public int Width { get; protected set; }
        public int Height { get; protected set; }
        /// <summary>
        /// Always null here; Android returns the attached window's token.
        /// </summary>
        public Android.OS.IBinder WindowToken => null;
        public Android.Content.Res.Resources Resources => Android.Content.Res.Resources.Shared;

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        IOnTouchListener _touchListener;

        public virtual bool PerformClick()
        {
            if (Click == null) return false;
            Click(this, EventArgs.Empty);
            return true;
        }

        internal bool HasClickHandler => Click != null;

        public void SetOnTouchListener(IOnTouchListener l) => _touchListener = l;

        // A touch on this view: the touch listener or Touch handlers first, then OnTouchEvent.
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (_touchListener != null && _touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var lArgs = new TouchEventArgs(true, e);
                Touch(this, lArgs);
                if (lArgs.Handled) return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false here, so touches never turn into clicks; Android's version handles presses
        /// on clickable views.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public View FindViewById(int id) => FindViewTraversal(id);
        public T FindViewById<T>(int id) where T : View => (T)FindViewTraversal(id);

        protected internal virtual View FindViewTraversal(int id) => Id == id ? this : null;

        public virtual void SetBackgroundColor(Android.Graphics.Color color)
        {
            Background = new ColorDrawable(color);
        }

        public virtual void SetBackgroundResource(int resid)
        {
            Background = resid == 0 ? null : Android.Content.Res.Resources.Shared.GetDrawable(resid);
        }

        // Sizes are accepted and not used: nothing is laid out in pixels here.
        public void SetPadding(int left, int top, int right, int bottom) { }

        static int _nextGeneratedId = 1;

        /// <summary>
        /// Counts up from 1 with no wrap or lock; Android wraps before its reserved id range and is
        /// thread-safe.
        /// </summary>
        public static int GenerateViewId() => _nextGeneratedId++;

        /// <summary>
        /// Ignored here, like the height setter below; Android stores minimum sizes for measuring.
        /// </summary>
        public void SetMinimumWidth(int w) { }
        public void SetMinimumHeight(int h) { }

        public void StartAnimation(Android.Views.Animations.Animation animation) { }

        // Runs the action from the UI queue after the delay.
        public bool PostDelayed(Action action, long delayMillis)
        {
            Android.Host.Device.Current.PostDelayed(action, delayMillis);
            return true;
        }

        public int ScrollX { get; private set; }
        public int ScrollY { get; private set; }

        internal void SetScroll(int x, int y)
        {
            int lOldX = ScrollX, lOldY = ScrollY;
            if (x == lOldX && y == lOldY) return;
            ScrollX = x;
            ScrollY = y;
            OnScrollChanged(x, y, lOldX, lOldY);
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }

        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }

        // Lines the screen renderer adds below this view (lists, pagers, maps...).
        public virtual void RenderExtra(StringBuilder sb, string indent) { }

        // Text shown for this view on the screen line (after type and id).
        protected internal virtual string RenderText() => null;

        public partial interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; }
            public bool Handled { get; set; }
        }
    }

    public partial interface IViewParent { }
}

namespace Android.OS
{
    // A window token (views hand it to the keyboard manager).
    public partial interface IBinder { }
}
