// Stand-in for the Android platform (Android.App dialogs): not the real SDK; see README.
using System;
using Android.Content;
using Android.Host;
using Android.Views;

namespace Android.Content
{
    public partial interface IDialogInterface
    {
    }

    public enum DialogButtonType { Positive = -1, Negative = -2, Neutral = -3 }

    public partial class DialogClickEventArgs : EventArgs
    {
        /// <summary>
        /// The which value is dropped in this stub; Xamarin's DialogClickEventArgs keeps it as
        /// Which for the handler.
        /// </summary>
        internal DialogClickEventArgs(int which) { }
    }
}

namespace Android.App
{
    // A dialog over the screen of the activity that made it, until dismissed.
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        Window _window;
        bool _cancelable = true;

        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme is ignored in this stub; Android styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) : this(context) { }

        public Context Context { get; }
        public Window Window => _window ??= new Window();
        public bool IsShowing { get; private set; }
        internal string Title { get; private set; }
        internal View ContentView { get; private set; }
        internal bool Cancelable => _cancelable;
        internal AndroidX.Fragment.App.DialogFragment OwnerFragment;

        public void SetTitle(string title) => Title = title;
        public void SetCancelable(bool flag) => _cancelable = flag;

        internal void SetContentView(View view)
        {
            // A view that already has a parent is taken out of it here; Android throws instead.
            if (view.Parent is ViewGroup lParent) lParent.RemoveView(view);
            ContentView = view;
        }

        // The dialog's own views; null for an id it doesn't have.
        public View FindViewById(int id) => ContentView?.FindViewById(id);

        public virtual void Show()
        {
            if (IsShowing) return;
            IsShowing = true;
            Device.Current.ShowDialog(this);
        }

        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Device.Current.RemoveDialog(this);
            OwnerFragment?.OnDismiss(this);
        }

        /// <summary>
        /// Cancel only dismisses in this stub; Android also runs the dialog's cancel listener.
        /// </summary>
        public virtual void Cancel() => Dismiss();

        // The dialog's buttons as the screen lists them and a touch presses them (AlertDialog has some).
        internal virtual string ButtonText(DialogButtonType which) => null;
        internal virtual void PressButton(DialogButtonType which) { }
        internal virtual string Message => null;
    }

    public partial class AlertDialog : Dialog
    {
        readonly string[] _buttonTexts = new string[3];
        readonly EventHandler<DialogClickEventArgs>[] _buttonHandlers = new EventHandler<DialogClickEventArgs>[3];
        string _message;

        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public void SetMessage(string message) => _message = message;

        internal void SetButton(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
        {
            int i = -(int)which - 1;
            _buttonTexts[i] = text;
            _buttonHandlers[i] = handler;
        }

        internal override string Message => _message;
        internal override string ButtonText(DialogButtonType which) => _buttonTexts[-(int)which - 1];

        // A button runs its handler, then the dialog closes.
        internal override void PressButton(DialogButtonType which)
        {
            int i = -(int)which - 1;
            if (_buttonTexts[i] == null) return;
            _buttonHandlers[i]?.Invoke(this, new DialogClickEventArgs((int)which));
            Dismiss();
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly int _theme;
            string _title, _message;
            bool _cancelable = true;
            readonly string[] _texts = new string[3];
            readonly EventHandler<DialogClickEventArgs>[] _handlers = new EventHandler<DialogClickEventArgs>[3];

            public Builder(Context context) { _context = context; }
            public Builder(Context context, int themeResId) { _context = context; _theme = themeResId; }

            public Builder SetTitle(string title) { _title = title; return this; }
            public Builder SetMessage(string message) { _message = message; return this; }
            /// <summary>
            /// The icon is ignored in this stub; Android shows it beside the title.
            /// </summary>
            public Builder SetIcon(int iconId) => this;
            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)
            {
                int i = -(int)which - 1;
                _texts[i] = text;
                _handlers[i] = handler;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);

            public AlertDialog Create()
            {
                var lDialog = new AlertDialog(_context, _theme);
                lDialog.SetTitle(_title);
                lDialog.SetMessage(_message);
                lDialog.SetCancelable(_cancelable);
                for (int i = 0; i < 3; i++)
                    if (_texts[i] != null) lDialog.SetButton((DialogButtonType)(-i - 1), _texts[i], _handlers[i]);
                return lDialog;
            }

            public AlertDialog Show()
            {
                var lDialog = Create();
                lDialog.Show();
                return lDialog;
            }
        }
    }

    public partial class ProgressDialog : AlertDialog
    {
        public ProgressDialog(Context context, int theme) : base(context, theme) { }

        public bool Indeterminate { get; set; }

        public static ProgressDialog Show(Context context, string title, string message, bool indeterminate)
        {
            var lDialog = new ProgressDialog(context, 0);
            lDialog.SetTitle(title);
            lDialog.SetMessage(message);
            lDialog.Indeterminate = indeterminate;
            lDialog.SetCancelable(false);
            lDialog.Show();
            return lDialog;
        }
    }
}
