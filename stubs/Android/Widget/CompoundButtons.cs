// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using Android.Content;
using Android.Util;

namespace Android.Widget
{
    public partial class CompoundButton : Button
    {
        bool _checked;

        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { }

        // A change raises CheckedChange, whether a touch or the code made it.
        public virtual bool Checked
        {
            get => _checked;
            set
            {
                if (_checked == value) return;
                _checked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
                OnCheckedChanged();
            }
        }

        internal virtual void OnCheckedChanged() { }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public virtual void Toggle() => Checked = !Checked;

        // A touch toggles, then the click handlers run (as Android's performClick).
        public override bool PerformClick()
        {
            // A disabled button gives false and does not toggle.
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            // Android returns whether a click listener handled the click, but this stub returns
            // true for every enabled button, even when nothing listens.
            return true;
        }

        protected internal override string RenderText() => (_checked ? "[x] " : "[ ] ") + Text;

        public partial class CheckedChangeEventArgs : EventArgs
        {
            /// <summary>
            /// The argument is dropped, so unlike Xamarin's args these carry no IsChecked; a
            /// handler must read Checked on the sender instead.
            /// </summary>
            public CheckedChangeEventArgs(bool isChecked) { }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }

        // A touch checks a radio button; it never unchecks it.
        public override void Toggle()
        {
            if (!Checked) Checked = true;
        }

        internal override void OnCheckedChanged()
        {
            if (Parent is RadioGroup lGroup) lGroup.ChildCheckedChanged(this);
        }

        protected internal override string RenderText() => (Checked ? "(o) " : "( ) ") + Text;
    }

    // Keeps one checked radio button; children without an id get a generated one.
    public partial class RadioGroup : LinearLayout
    {
        bool _protect;

        public RadioGroup(Context context) : base(context) { }
        public RadioGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public int CheckedRadioButtonId { get; private set; } = NoId;

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        protected override void OnChildAdded(Android.Views.View child)
        {
            if (child is RadioButton lButton)
            {
                if (lButton.Id == NoId) lButton.Id = Android.Views.View.GenerateViewId();
                if (lButton.Checked)
                {
                    _protect = true;
                    if (CheckedRadioButtonId != NoId) SetCheckedStateForView(CheckedRadioButtonId, false);
                    _protect = false;
                    SetCheckedId(lButton.Id);
                }
            }
        }

        public void Check(int id)
        {
            if (id != NoId && id == CheckedRadioButtonId) return;
            if (CheckedRadioButtonId != NoId) SetCheckedStateForView(CheckedRadioButtonId, false);
            if (id != NoId) SetCheckedStateForView(id, true);
            SetCheckedId(id);
        }

        internal void ChildCheckedChanged(RadioButton button)
        {
            if (_protect) return;
            if (!button.Checked) return;
            _protect = true;
            if (CheckedRadioButtonId != NoId) SetCheckedStateForView(CheckedRadioButtonId, false);
            _protect = false;
            SetCheckedId(button.Id);
        }

        void SetCheckedStateForView(int id, bool isChecked)
        {
            bool lOld = _protect;
            _protect = true;
            if (FindViewById(id) is RadioButton lButton) lButton.Checked = isChecked;
            _protect = lOld;
        }

        void SetCheckedId(int id)
        {
            CheckedRadioButtonId = id;
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; private set; }
        }
    }
}
