// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public abstract partial class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;

        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        // A touch on a row: the ItemClick handlers get the row's view, position and id.
        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }

        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id)
            {
                Position = position;
            }

            public int Position { get; private set; }
        }

        // Runs an action from the UI queue (as Android's layout pass does after a change).
        internal static void PostLayout(Action action)
        {
            if (Android.Host.Device.Current != null) Android.Host.Device.Current.Post(action);
        }
    }

    // Asks its adapter for a view per row (reusing the row view it had for that position);
    // the rows are the list's children and the screen shows them numbered.
    public partial class ListView : AdapterView
    {
        IListAdapter _adapter;
        bool _dirty;
        bool _layoutPosted;

        public ListView(Context context) : base(context) { }
        public ListView(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public IListAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                RemoveAllViews();
                MarkDirty();
            }
        }

        public Android.Graphics.Drawables.Drawable Divider { get; set; }
        public int DividerHeight { get; set; }

        // Asks the adapter again for every row's view.
        public void InvalidateViews() => MarkDirty();

        void MarkDirty()
        {
            _dirty = true;
            if (_layoutPosted) return;
            _layoutPosted = true;
            PostLayout(() => { _layoutPosted = false; LayoutRows(); });
        }

        // Builds the rows if the adapter or its data changed since the last time.
        internal void LayoutRows()
        {
            if (!_dirty) return;
            _dirty = false;
            var lOld = new List<View>();
            for (int i = 0; i < ChildCount; i++) lOld.Add(GetChildAt(i));
            RemoveAllViews();
            int lCount = _adapter?.Count ?? 0;
            for (int i = 0; i < lCount; i++)
            {
                View lRow = _adapter.GetView(i, i < lOld.Count ? lOld[i] : null, this);
                if (lRow == null) continue;
                if (lRow.Parent is ViewGroup lParent) lParent.RemoveView(lRow);
                AddView(lRow);
            }
        }

        public override void RenderExtra(StringBuilder sb, string indent)
        {
            LayoutRows();
            for (int i = 0; i < ChildCount; i++)
            {
                sb.Append(indent).Append("row ").Append(i).AppendLine(":");
                Android.Host.Device.RenderTree(sb, GetChildAt(i), indent + "  ");
            }
        }
    }

    public partial class ExpandableListView : ListView
    {
        public ExpandableListView(Context context) : base(context) { }
    }

    // Shows its selected item. Setting an adapter selects item 0; ItemSelected is raised later
    // from the UI queue, once, for the selection then current, and only when it differs from
    // the last one raised (as Android's layout pass does).
    public partial class Spinner : AdapterView
    {
        ISpinnerAdapter _adapter;
        int _selected = InvalidPosition;
        int _lastRaised = InvalidPosition;
        bool _layoutPosted;

        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        public ISpinnerAdapter Adapter
        {
            get => _adapter;
            set
            {
                _adapter = value;
                _lastRaised = InvalidPosition;
                _selected = (_adapter?.Count ?? 0) > 0 ? 0 : InvalidPosition;
                PostSelectionLayout();
            }
        }

        public Java.Lang.Object SelectedItem => _selected >= 0 && _adapter != null && _selected < _adapter.Count ? _adapter.GetItem(_selected) : null;
        public int Count => _adapter?.Count ?? 0;

        public void SetSelection(int position)
        {
            _selected = position;
            PostSelectionLayout();
        }

        void PostSelectionLayout()
        {
            if (_layoutPosted) return;
            _layoutPosted = true;
            PostLayout(() => { _layoutPosted = false; LayoutSelection(); });
        }

        // The layout pass: keeps the selection within the items, shows the selected item's view
        // and tells the listeners when the selection changed.
        internal void LayoutSelection()
        {
            int lCount = _adapter?.Count ?? 0;
            if (lCount == 0) _selected = InvalidPosition;
            else if (_selected < 0) _selected = 0;
            else if (_selected >= lCount) _selected = lCount - 1;

            View lOld = GetChildAt(0);
            RemoveAllViews();
            if (_selected >= 0)
            {
                View lView = _adapter.GetView(_selected, lOld, this);
                if (lView != null)
                {
                    if (lView.Parent is ViewGroup lParent) lParent.RemoveView(lView);
                    AddView(lView);
                }
            }

            if (_selected == _lastRaised) return;
            _lastRaised = _selected;
            if (_selected >= 0)
                ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, GetChildAt(0), _selected, _adapter.GetItemId(_selected)));
        }

        // The item's text as the screen shows it.
        internal string ItemText(int position) => _adapter.GetItem(position)?.ToString() ?? "";

        public override void RenderExtra(StringBuilder sb, string indent)
        {
            for (int i = 0; i < Count; i++)
                sb.Append(indent).Append(i == _selected ? "> " : "  ").Append(i).Append(": ").AppendLine(ItemText(i));
        }

        protected internal override string RenderText() => _selected >= 0 && _selected < Count ? ItemText(_selected) : null;
    }
}
