// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public partial class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context) { }

        // Setting a different text raises TextChanged, as Android's text watchers.
        public virtual string Text
        {
            get => _text;
            set
            {
                string lOld = _text;
                string lNew = value ?? "";
                _text = lNew;
                // Android's setText notifies text watchers even when the text is unchanged, but
                // this stub raises TextChanged only for a different text (null counts as "").
                if (lOld != lNew)
                    TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(lNew, 0, lOld.Length, lNew.Length));
            }
        }

        public string Hint { get; set; }
        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; }
        public ImeAction ImeOptions { get; set; }

        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>
        /// This body is empty, as are SetTextSize and SetTextAppearance, so unlike Android colour,
        /// size and appearance are not kept and the screen text never shows them.
        /// </summary>
        public void SetTextColor(Color color) { }

        public void SetTextSize(ComplexUnitType unit, float size) { }

        public void SetTypeface(Typeface tf, TypefaceStyle style) => Typeface = Typeface.Create(tf, style);

        public void SetTextAppearance(Context context, int resId) { }

        // The IME action key: the EditorAction handlers get the action; true when one handled it.
        public bool OnEditorAction(ImeAction actionId, KeyEvent e)
        {
            if (EditorAction == null) return false;
            var lArgs = new EditorActionEventArgs(true, actionId, e);
            EditorAction(this, lArgs);
            return lArgs.Handled;
        }

        protected internal override string RenderText() => _text;

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled; ActionId = actionId; Event = e;
            }

            public bool Handled { get; set; }
            public ImeAction ActionId { get; private set; }
            public KeyEvent Event { get; private set; }
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { }

        protected internal override string RenderText() =>
            Text.Length == 0 && !string.IsNullOrEmpty(Hint) ? "(" + Hint + ")" : Text;
    }
}
