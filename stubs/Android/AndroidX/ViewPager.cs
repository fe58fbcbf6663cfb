// Stand-in for the Android platform (AndroidX.ViewPager.Widget): not the real SDK; see README.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;

namespace AndroidX.ViewPager.Widget
{
    // Shows one page of its adapter at a time; the current page and its neighbours are
    // instantiated, the others destroyed, as the real ViewPager does (offscreen page limit 1).
    public partial class ViewPager : ViewGroup
    {
        const int OffscreenPageLimit = 1;

        PagerAdapter _adapter;
        int _currentItem;
        readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public PagerAdapter Adapter
        {
            get => _adapter;
            set
            {
                if (_adapter != null)
                {
                    _adapter.Pager = null;
                    _adapter.StartUpdate(this);
                    foreach (var lPair in _items.ToList()) _adapter.DestroyItem(this, lPair.Key, lPair.Value);
                    _adapter.FinishUpdate(this);
                    _items.Clear();
                }
                _adapter = value;
                _currentItem = 0;
                if (_adapter != null)
                {
                    _adapter.Pager = this;
                    Populate();
                }
            }
        }

        public int CurrentItem
        {
            get => _currentItem;
            set
            {
                if (_adapter == null || _adapter.Count <= 0) return;
                int lItem = Math.Max(0, Math.Min(value, _adapter.Count - 1));
                bool lChanged = lItem != _currentItem;
                _currentItem = lItem;
                Populate();
                if (lChanged)
                    foreach (var lListener in _listeners.ToList()) lListener.OnPageSelected(lItem);
            }
        }

        /// <summary>
        /// Only OnPageSelected is ever called on these listeners. AndroidX also calls
        /// onPageScrolled and onPageScrollStateChanged as pages move.
        /// </summary>
        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);

        internal void DataSetChanged()
        {
            // Pages already instantiated are kept as they are. AndroidX asks the adapter's
            // getItemPosition for each one and destroys those that answer POSITION_NONE.
            if (_currentItem >= _adapter.Count) _currentItem = Math.Max(0, _adapter.Count - 1);
            Populate();
        }

        void Populate()
        {
            // Count is read without the AndroidX check, which throws IllegalStateException when
            // the count changed without NotifyDataSetChanged.
            int lCount = _adapter.Count;
            _adapter.StartUpdate(this);
            int lFirst = Math.Max(0, _currentItem - OffscreenPageLimit);
            int lLast = Math.Min(lCount - 1, _currentItem + OffscreenPageLimit);
            foreach (var lPair in _items.ToList())
                if (lPair.Key < lFirst || lPair.Key > lLast)
                {
                    _items.Remove(lPair.Key);
                    _adapter.DestroyItem(this, lPair.Key, lPair.Value);
                }
            for (int i = lFirst; i <= lLast; i++)
                if (!_items.ContainsKey(i)) _items[i] = _adapter.InstantiateItem(this, i);
            if (_items.TryGetValue(_currentItem, out var lCurrent)) _adapter.SetPrimaryItem(this, _currentItem, lCurrent);
            _adapter.FinishUpdate(this);
        }

        // Only the current page is on screen (and takes touches).
        protected internal override IEnumerable<View> VisibleChildren()
        {
            if (_adapter == null || !_items.TryGetValue(_currentItem, out var lCurrent)) return Enumerable.Empty<View>();
            return Children.Where(c => _adapter.IsViewFromObject(c, lCurrent)).ToList();
        }

        public override void RenderExtra(StringBuilder sb, string indent)
        {
            if (_adapter == null || _adapter.Count == 0) return;
            sb.Append(indent).Append("page ").Append(_currentItem).Append(" of ").Append(_adapter.Count);
            var lTitle = _adapter.GetPageTitleFormatted(_currentItem)?.ToString();
            if (!string.IsNullOrEmpty(lTitle)) sb.Append(": ").Append(lTitle);
            sb.AppendLine();
        }

        public partial interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
            void OnPageScrollStateChanged(int state);
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        internal ViewPager Pager;

        public abstract int Count { get; }
        internal abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        internal abstract void StartUpdate(ViewGroup container);
        internal abstract Java.Lang.Object InstantiateItem(ViewGroup container, int position);
        internal abstract void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object);
        internal abstract void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object);
        internal abstract void FinishUpdate(ViewGroup container);
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;

        public virtual void NotifyDataSetChanged() => Pager?.DataSetChanged();
    }
}

namespace AndroidX.Fragment.App
{
    using AndroidX.ViewPager.Widget;

    // Keeps each position's fragment in the fragment manager (tag android:switcher:<pager id>:<position>),
    // attaching it when its page is instantiated and detaching it when the page goes away.
    public abstract partial class FragmentPagerAdapter : PagerAdapter
    {
        readonly FragmentManager _fragmentManager;
        FragmentTransaction _curTransaction;
        Fragment _currentPrimaryItem;

        protected FragmentPagerAdapter(FragmentManager fm) { _fragmentManager = fm; }

        public abstract Fragment GetItem(int position);

        internal override void StartUpdate(ViewGroup container)
        {
            if (container.Id == View.NoId)
                throw new InvalidOperationException("ViewPager with adapter " + this + " requires a view id");
        }

        internal override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _curTransaction ??= _fragmentManager.BeginTransaction();
            string lName = "android:switcher:" + container.Id + ":" + position;
            var lFragment = _fragmentManager.FindFragmentByTag(lName);
            if (lFragment != null)
                _curTransaction.Attach(lFragment);
            else
            {
                lFragment = GetItem(position);
                _curTransaction.Add(container.Id, lFragment, lName);
            }
            // Only menu visibility is set here. With this constructor, AndroidX also sets the
            // fragment's user visible hint to false here and to true in setPrimaryItem.
            if (lFragment != _currentPrimaryItem) lFragment.MenuVisibility = false;
            return lFragment;
        }

        internal override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _curTransaction ??= _fragmentManager.BeginTransaction();
            _curTransaction.Detach((Fragment)@object);
            if (@object == _currentPrimaryItem) _currentPrimaryItem = null;
        }

        // The current page's fragment is the one whose options menu shows.
        internal override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var lFragment = (Fragment)@object;
            if (lFragment == _currentPrimaryItem) return;
            if (_currentPrimaryItem != null) _currentPrimaryItem.MenuVisibility = false;
            lFragment.MenuVisibility = true;
            _currentPrimaryItem = lFragment;
        }

        internal override void FinishUpdate(ViewGroup container)
        {
            if (_curTransaction == null) return;
            var lTransaction = _curTransaction;
            _curTransaction = null;
            lTransaction.CommitNow();
        }

        internal override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}
