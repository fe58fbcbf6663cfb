// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        string _text = "";

        public TextView(Context context) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }

        public virtual string Text
        {
            get => _text;
            set
            {
                string lOld = _text;
                _text = value ?? "";
                if (lOld != _text) OnTextChanged(lOld);
            }
        }

        public string Hint { get; set; }

        protected virtual void OnTextChanged(string oldText) { }
    }
}
