// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public partial class ViewGroup : View, IViewParent
    {
        readonly List<View> _children = new List<View>();

        public ViewGroup(Context context) : base(context) { }
        /// <summary>
        /// Attributes are ignored here; Android reads them from the set.
        /// </summary>
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context) { }

        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => index >= 0 && index < _children.Count ? _children[index] : null;
        public int IndexOfChild(View child) => _children.IndexOf(child);
        internal IReadOnlyList<View> Children => _children;

        public virtual void AddView(View child) => AddView(child, -1, child.LayoutParameters);
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters);
        public virtual void AddView(View child, LayoutParams lp) => AddView(child, -1, lp);
        public virtual void AddView(View child, int index, LayoutParams lp)
        {
            if (child.Parent != null)
                throw new InvalidOperationException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            // A child without params keeps null here; Android gives it the group's default layout
            // params.
            if (lp != null) child.LayoutParameters = lp;
            // An index past the end appends here; Android appends only for a negative index and
            // throws for one above the child count.
            if (index < 0 || index > _children.Count) _children.Add(child);
            else _children.Insert(index, child);
            child.Parent = this;
            OnChildAdded(child);
        }

        protected virtual void OnChildAdded(View child) { }

        public DescendantFocusability DescendantFocusability { get; set; } = DescendantFocusability.BeforeDescendants;

        // The layout params a child read from layout XML gets inside this group.
        protected internal virtual LayoutParams CreateLayoutParams(int width, int height) => new MarginLayoutParams(width, height);

        // The children a person sees and can touch (all, unless a group shows only some).
        protected internal virtual IEnumerable<View> VisibleChildren() => _children;

        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child)) child.Parent = null;
        }

        public virtual void RemoveViewAt(int index) => RemoveView(_children[index]);

        public virtual void RemoveViews(int start, int count)
        {
            for (int i = 0; i < count; i++) RemoveViewAt(start);
        }

        public virtual void RemoveAllViews()
        {
            foreach (var lChild in _children) lChild.Parent = null;
            _children.Clear();
        }

        protected internal override View FindViewTraversal(int id)
        {
            if (Id == id) return this;
            foreach (var lChild in _children)
            {
                var lFound = lChild.FindViewTraversal(id);
                if (lFound != null) return lFound;
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height) { Width = width; Height = height; }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

        }
    }
}
