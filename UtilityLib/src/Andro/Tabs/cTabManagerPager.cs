/*
 * Keeps a TabHost and a ViewPager in step, with this adapter supplying the pager's pages. Tabs are
 * built from the cTabItem list in order, and a tab's position in _tabs is both its TabHost index
 * and its page index. Picking a tab moves the pager to the same position and restyles the
 * indicators. Swiping to a page sets the TabHost's current tab. Unlike the non-pager manager, its
 * indicators carry images only, with no title.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Security;
using AndroidX.ViewPager.Widget;
using AndroidX.Fragment.App;

namespace UtilityLib.Andro.Tabs
{
    public class cTabManagerPager : FragmentPagerAdapter, TabHost.IOnTabChangeListener, ViewPager.IOnPageChangeListener
    {
        private List<cTabItem> _lstTabImages;

        /// <summary>
        /// Per-tab record of the tag, fragment class and arguments used to build the page fragment.
        /// </summary>
        public class TabInfo
        {
            public string tag;
            public Java.Lang.Class clss;
            public Bundle args;

            public Fragment fragment { get; set; }

            public TabInfo(string _tag, Java.Lang.Class _class, Bundle _args)
            {
                this.tag = _tag;
                this.clss = _class;
                this.args = _args;
            }
        }

        public class DummyTabFactory : Java.Lang.Object, TabHost.ITabContentFactory
        {
            private readonly Context _context;

            public DummyTabFactory(Context context)
            {
                _context = context;
            }

            public View CreateTabContent(string tag)
            {
                var v = new View(_context);
                v.SetMinimumWidth(0);
                v.SetMinimumHeight(0);
                return v;
            }
        }

        /// <summary>
        /// Tabs in the order they were added; the index is the page position used by Count and
        /// GetItem.
        /// </summary>
        private readonly List<TabInfo> _tabs = new List<TabInfo>();
        private readonly Context _context;
        private readonly TabHost _tabHost;
        private readonly ViewPager _viewPager;

        /// <summary>
        /// Wires both listeners and makes this the pager's adapter before building tabs, so the
        /// NotifyDataSetChanged calls in AddTab reach the pager.
        /// </summary>
        public cTabManagerPager(FragmentActivity activity, TabHost tabHost, ViewPager pager, List<cTabItem> aLstTabs)
            : base(activity.SupportFragmentManager)
        {
            _context = activity;
            _tabHost = tabHost;
            _viewPager = pager;
            _tabHost.SetOnTabChangedListener(this);
            _viewPager.Adapter = this;
            _viewPager.AddOnPageChangeListener(this);
            _lstTabImages = aLstTabs;
            initTabs();
        }

        /// <summary>
        /// Same rebuild as the non-pager manager: the first item is drawn with its selected images,
        /// the rest with normal ones.
        /// </summary>
        private void initTabs()
        {
            _tabs.Clear();
            _tabHost.ClearAllTabs();
            bool lFirstTab = true;
            foreach(cTabItem lTabItem in _lstTabImages)
            {
                View lIndicatorView;
                if (lFirstTab)
                {
                    lIndicatorView = getTabIndicatorView(_context, lTabItem.tabID, lTabItem.imgIconSelected, lTabItem.imgLeftSelected, lTabItem.imgRightSelected, lTabItem.imgBackgroundSelected);
                    lFirstTab = false;
                }else
                    lIndicatorView = getTabIndicatorView(_context, lTabItem.tabID, lTabItem.imgIcon, lTabItem.imgLeft, lTabItem.imgRight, lTabItem.imgBackground);
                TabHost.TabSpec tspec = _tabHost.NewTabSpec(lTabItem.tabID);
                tspec.SetIndicator(lTabItem.tabID);
                AddTab(tspec.SetIndicator(lIndicatorView), Java.Lang.Class.FromType(lTabItem.tabFragmentType), null);
            }
        }

        /// <summary>
        /// Adds the tab to the list and to the TabHost, then notifies the adapter so the pager
        /// picks up the new Count.
        /// </summary>
        public void AddTab(TabHost.TabSpec tabSpec, Java.Lang.Class clss, Bundle args)
        {
            tabSpec.SetContent(new DummyTabFactory(_context));
            var tabInfo = new TabInfo(tabSpec.Tag, clss, args);

            _tabs.Add(tabInfo);
            _tabHost.AddTab(tabSpec);
            NotifyDataSetChanged();
        }

        public override int Count
        {
            get
            {
                return _tabs.Count;
            }
        }

        /// <summary>
        /// Builds a new fragment from the tab's class name and args each time the adapter asks for
        /// one. TabInfo.fragment is not set here.
        /// </summary>
        public override Fragment GetItem(int position)
        {
            var tabInfo = _tabs[position];
            return Fragment.Instantiate(_context, tabInfo.clss.Name, tabInfo.args);
        }

        /// <summary>
        /// Takes the position from TabHost.CurrentTab rather than from tabId; tabId is used only to
        /// restyle the indicators.
        /// </summary>
        public void OnTabChanged(string tabId)
        {
            int position = _tabHost.CurrentTab;
            _viewPager.CurrentItem = position;
            SetTabImageOnChanging(tabId);
        }

        #region implement ViewPager.IOnPageChangeListener

        public void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels)
        {
        }

        /// <summary>
        /// Blocks focus to the tab widget's children while the current tab is set, then restores
        /// the old setting, so the switch does not pull focus away from the pager.
        /// </summary>
        public void OnPageSelected(int position)
        {
            var widget = _tabHost.TabWidget;
            DescendantFocusability oldFocusability = widget.DescendantFocusability;
            widget.DescendantFocusability = DescendantFocusability.BlockDescendants;
            _tabHost.CurrentTab = position;
            widget.DescendantFocusability = oldFocusability;
        }

        public void OnPageScrollStateChanged(int state)
        {
        }

        #endregion

        #region Tab manager

        /// <summary>
        /// Same index lookup as the non-pager manager: the matching item's list index is the
        /// TabWidget child that gets the selected images. If nothing matches, all tabs stay normal.
        /// </summary>
        private void SetTabImageOnChanging(string tabId)
        {
            disableAllTabs();
            int i = 0;
            cTabItem selTab = null;
            foreach(cTabItem lTabItem in _lstTabImages)
            {
                if (lTabItem.tabID == tabId)
                {
                    selTab = lTabItem;
                    break;
                }
                i++;
            }
            if (selTab != null)
            {
                int icon = selTab.imgIconSelected;
                int left = selTab.imgLeftSelected;
                int right = selTab.imgRightSelected;
                int bck = selTab.imgBackgroundSelected;
                var v = _tabHost.TabWidget.GetChildTabViewAt(i);
                setTabIndicatorView(v, icon, left, right, bck);
            }
        }

        private void disableAllTabs()
        {
            for (int index = 0; index < _lstTabImages.Count; index++)
            {
                var v = _tabHost.TabWidget.GetChildTabViewAt(index);
                if (v != null)
                {
                    cTabItem lTabItem = _lstTabImages[index];
                    setTabIndicatorView(v, lTabItem.imgIcon, lTabItem.imgLeft, lTabItem.imgRight, lTabItem.imgBackground);
                }

            }
        }

        public View getTabIndicatorView(Context context, string tag, int aIcon, int aLeft, int aRight, int aBck)
        {
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.lTabCustom, null);
            return setTabIndicatorView(view, aIcon, aLeft, aRight, aBck);
        }

        /// <summary>
        /// Sets all four images every time, with no visibility or title handling, unlike the
        /// non-pager version.
        /// </summary>
        private View setTabIndicatorView(View aView, int aIcon, int aLeft, int aRight, int aBck)
        {
            LinearLayout lLinearLayout = (LinearLayout)aView.FindViewById(Resource.Id.bckTab);
            ImageView imgSx = (ImageView)aView.FindViewById(Resource.Id.imgLeftBorder);
            ImageView imgMain = (ImageView)aView.FindViewById(Resource.Id.imgTab);
            ImageView imgDx = (ImageView)aView.FindViewById(Resource.Id.imgRightBorder);
            lLinearLayout.SetBackgroundResource(aBck);
            imgSx.SetImageResource(aLeft);
            imgMain.SetImageResource(aIcon);
            imgDx.SetImageResource(aRight);
            return aView;
        }
        #endregion

    }
}
