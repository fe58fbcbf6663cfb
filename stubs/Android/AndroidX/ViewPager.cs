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
    // Shows one page of its adapter at a time; the current page and its neighbours (OffscreenPageLimit)
    // are instantiated, the others destroyed, as the real ViewPager does.
    public partial class ViewPager : ViewGroup
    {
        PagerAdapter _adapter;
        int _currentItem;
        readonly Dictionary<int, Java.Lang.Object> _items = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> _listeners = new List<IOnPageChangeListener>();
        int _offscreenPageLimit = 1;

        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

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
            set => SetCurrentItem(value, true);
        }

        public int OffscreenPageLimit
        {
            get => _offscreenPageLimit;
            set { _offscreenPageLimit = Math.Max(1, value); Populate(); }
        }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (_adapter == null || _adapter.Count <= 0) return;
            item = Math.Max(0, Math.Min(item, _adapter.Count - 1));
            bool lChanged = item != _currentItem;
            _currentItem = item;
            Populate();
            if (lChanged)
            {
                foreach (var lListener in _listeners.ToList()) lListener.OnPageSelected(item);
                PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
            }
        }

        public void AddOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Add(listener);
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => _listeners.Remove(listener);
        public void SetOnPageChangeListener(IOnPageChangeListener listener) { _listeners.Clear(); if (listener != null) _listeners.Add(listener); }
        public void ClearOnPageChangeListeners() => _listeners.Clear();

        internal void DataSetChanged()
        {
            if (_adapter == null) return;
            _adapter.StartUpdate(this);
            foreach (var lPair in _items.ToList())
            {
                int lNewPosition = _adapter.GetItemPosition(lPair.Value);
                if (lNewPosition == PagerAdapter.PositionUnchanged) continue;
                _items.Remove(lPair.Key);
                if (lNewPosition == PagerAdapter.PositionNone) _adapter.DestroyItem(this, lPair.Key, lPair.Value);
                else _items[lNewPosition] = lPair.Value;
            }
            _adapter.FinishUpdate(this);
            if (_currentItem >= _adapter.Count) _currentItem = Math.Max(0, _adapter.Count - 1);
            Populate();
        }

        void Populate()
        {
            if (_adapter == null) return;
            int lCount = _adapter.Count;
            _adapter.StartUpdate(this);
            int lFirst = Math.Max(0, _currentItem - _offscreenPageLimit);
            int lLast = Math.Min(lCount - 1, _currentItem + _offscreenPageLimit);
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

        public partial class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionUnchanged = -1;
        public const int PositionNone = -2;

        internal ViewPager Pager;

        public abstract int Count { get; }
        public abstract bool IsViewFromObject(View view, Java.Lang.Object @object);

        public virtual void StartUpdate(ViewGroup container) { }
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) =>
            throw new NotSupportedException("Required method instantiateItem was not overridden");
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object) =>
            throw new NotSupportedException("Required method destroyItem was not overridden");
        public virtual void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object) { }
        public virtual void FinishUpdate(ViewGroup container) { }
        public virtual int GetItemPosition(Java.Lang.Object @object) => PositionUnchanged;
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public string GetPageTitle(int position) => GetPageTitleFormatted(position)?.ToString();

        public virtual void NotifyDataSetChanged() => Pager?.DataSetChanged();
    }
}

namespace AndroidX.Fragment.App
{
    using AndroidX.ViewPager.Widget;

    // Keeps each position's fragment in the fragment manager (tag android:switcher:<pager>:<id>),
    // attaching it when its page is instantiated and detaching it when the page goes away.
    public abstract partial class FragmentPagerAdapter : PagerAdapter
    {
        public const int BehaviorSetUserVisibleHint = 0;
        public const int BehaviorResumeOnlyCurrentFragment = 1;

        readonly FragmentManager _fragmentManager;
        FragmentTransaction _curTransaction;
        Fragment _currentPrimaryItem;

        protected FragmentPagerAdapter(FragmentManager fm) { _fragmentManager = fm; }
        protected FragmentPagerAdapter(FragmentManager fm, int behavior) { _fragmentManager = fm; }

        public abstract Fragment GetItem(int position);
        public virtual long GetItemId(int position) => position;

        public override void StartUpdate(ViewGroup container)
        {
            if (container.Id == View.NoId)
                throw new InvalidOperationException("ViewPager with adapter " + this + " requires a view id");
        }

        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            _curTransaction ??= _fragmentManager.BeginTransaction();
            long lItemId = GetItemId(position);
            string lName = "android:switcher:" + container.Id + ":" + lItemId;
            var lFragment = _fragmentManager.FindFragmentByTag(lName);
            if (lFragment != null)
                _curTransaction.Attach(lFragment);
            else
            {
                lFragment = GetItem(position);
                _curTransaction.Add(container.Id, lFragment, lName);
            }
            if (lFragment != _currentPrimaryItem)
            {
                lFragment.SetMenuVisibility(false);
                lFragment.UserVisibleHint = false;
            }
            return lFragment;
        }

        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            _curTransaction ??= _fragmentManager.BeginTransaction();
            _curTransaction.Detach((Fragment)@object);
            if (@object == _currentPrimaryItem) _currentPrimaryItem = null;
        }

        public override void SetPrimaryItem(ViewGroup container, int position, Java.Lang.Object @object)
        {
            var lFragment = (Fragment)@object;
            if (lFragment == _currentPrimaryItem) return;
            if (_currentPrimaryItem != null)
            {
                _currentPrimaryItem.SetMenuVisibility(false);
                _currentPrimaryItem.UserVisibleHint = false;
            }
            lFragment.SetMenuVisibility(true);
            lFragment.UserVisibleHint = true;
            _currentPrimaryItem = lFragment;
        }

        public override void FinishUpdate(ViewGroup container)
        {
            if (_curTransaction == null) return;
            var lTransaction = _curTransaction;
            _curTransaction = null;
            lTransaction.CommitNowAllowingStateLoss();
        }

        public override bool IsViewFromObject(View view, Java.Lang.Object @object) => ((Fragment)@object).View == view;
    }
}
