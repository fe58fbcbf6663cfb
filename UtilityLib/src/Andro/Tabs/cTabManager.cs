/*
 * Builds a TabHost whose tabs show fragments inside one container view, swapping them by attach
 * and detach. The constructor registers itself as the tab-change listener and builds a tab for
 * each cTabItem, keeping a map from tag to TabInfo. On each real tab change, OnTabChanged clears
 * the fragment back stack, detaches the old tab's fragment, and attaches the new one or creates it
 * the first time. It then restyles the indicators so only the chosen tab uses its selected images
 * and a black title. The list order is also the TabWidget child order, and the restyling relies on
 * that.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang;
using Android.Graphics;
using AndroidX.Fragment.App;

namespace UtilityLib.Andro.Tabs
{
    public class cTabManager : Java.Lang.Object, TabHost.IOnTabChangeListener
    {
        /// <summary>
        /// Starts with an empty handler, so raising it works with no subscribers. OnTabChanged
        /// raises it on every call, even when the same tab is reselected, with the selected TabInfo
        /// as sender.
        /// </summary>
        public event EventHandler tabChangedEvent = (a, b) => { };
        /// <summary>
        /// Maps each tab tag to its TabInfo. Tags must be unique, because Dictionary.Add throws on
        /// a repeated tag.
        /// </summary>
        private Dictionary<string, TabInfo> _tabs = new Dictionary<string, TabInfo>();
        private FragmentActivity _activity;
        private TabHost _tabHost;
        /// <summary>
        /// Id of the view that hosts the visible tab fragment.
        /// </summary>
        private int _containerId;
        /// <summary>
        /// Tab whose fragment is currently attached; it stays null until the first tab change.
        /// </summary>
        TabInfo _lastTab;
        /// <summary>
        /// Tab definitions in display order. An item's index here is also its tab's child index in
        /// the TabWidget.
        /// </summary>
        private List<cTabItem> _lstTabImages;

        /// <summary>
        /// Hands the TabHost a zero-size placeholder view for every tab, since the real content
        /// lives in the fragment container.
        /// </summary>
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
        /// Keeps the caller's list itself rather than a copy, and builds all tabs from it at once.
        /// </summary>
        public cTabManager(FragmentActivity activity, TabHost tabHost, int containerId, List<cTabItem> aLstTabImages)
        {
            _activity = activity;
            _tabHost = tabHost;
            _containerId = containerId;
            _lstTabImages = aLstTabImages;
            _tabHost.SetOnTabChangedListener(this);
            initTabs();
        }

        /// <summary>
        /// Rebuilds from scratch: both the map and the TabHost are emptied, then each item becomes
        /// a tab in list order.
        /// </summary>
        private void initTabs()
        {
            _tabs.Clear();
            _tabHost.ClearAllTabs();
            bool lFirstTab = true;

            foreach(cTabItem lTabItem in _lstTabImages)
            {
                View lIndicatorView;
                // Only the first item gets its selected images and a black title, matching the
                // first tab being current at start. The others get normal images and a grey
                // (200,200,200) title.
                if (lFirstTab)
                {
                    lIndicatorView = getTabIndicatorView(_activity, lTabItem.tabID, lTabItem.imgIconSelected, lTabItem.imgLeftSelected, lTabItem.imgRightSelected, lTabItem.imgBackgroundSelected, lTabItem.titolo, Color.Black);
                    lFirstTab = false;
                }else
                    lIndicatorView = getTabIndicatorView(_activity, lTabItem.tabID, lTabItem.imgIcon, lTabItem.imgLeft, lTabItem.imgRight, lTabItem.imgBackground, lTabItem.titolo, Color.Rgb(200,200,200));
                TabHost.TabSpec tspec = _tabHost.NewTabSpec(lTabItem.tabID);
                tspec.SetIndicator(lTabItem.tabID);
                // The custom view becomes the indicator, and the fragment class comes from the
                // item's .NET type. No arguments bundle is passed.
                AddTab(tspec.SetIndicator(lIndicatorView), Class.FromType(lTabItem.tabFragmentType), null);
            }
        }

        /// <summary>
        /// Stores the TabInfo under the spec's tag before the tab reaches the TabHost, so a change
        /// reported for that tag can already find it in the map.
        /// </summary>
        public void AddTab(TabHost.TabSpec tabSpec, Class clss, Bundle args)
        {
            tabSpec.SetContent(new DummyTabFactory(_activity));
            string tag = tabSpec.Tag;

            TabInfo info = new TabInfo(tag, clss, args);

            // Check to see if we already have a fragment for this tab, probably
            // from a previously saved state.  If so, deactivate it, because our
            // initial state is that a tab isn't shown.
            info.fragment = _activity.SupportFragmentManager.FindFragmentByTag(tag);
            if (info.fragment != null && !info.fragment.IsDetached)
            {
                FragmentTransaction ft = _activity.SupportFragmentManager.BeginTransaction();
                ft.Detach(info.fragment);
                ft.Commit();
            }

            _tabs.Add(tag, info);
            _tabHost.AddTab(tabSpec);
        }

        /// <summary>
        /// Returns null for an unknown tag. It also returns null for a tab whose fragment has not
        /// been made yet, since fragments are created on first selection unless AddTab found a
        /// restored one.
        /// </summary>
        public Fragment getTabFragment(string aTabId)
        {
            if (_tabs.ContainsKey(aTabId))
                return _tabs[aTabId].fragment;
            return null;
        }

        /// <summary>
        /// An unknown tabId makes the dictionary indexer throw. Work happens only when the tab
        /// really changes: moving from A to B detaches A's fragment and adds or attaches B's in one
        /// committed transaction.
        /// </summary>
        public void OnTabChanged(string tabId)
        {
            TabInfo newTab = _tabs[tabId];
            if (_lastTab != newTab)
            {
                FragmentTransaction ft = _activity.SupportFragmentManager.BeginTransaction();
                if (_lastTab != null)
                {
                    // Clears the whole back stack at once (null name with flag 1, the inclusive
                    // flag), so fragments pushed over the old tab are gone before it is detached.
                    _activity.SupportFragmentManager.PopBackStackImmediate(null, 1);
                    if (_lastTab.fragment != null)
                    {
                        ft.Detach(_lastTab.fragment);
                    }
                }

                if (newTab != null)
                {
                    // On first show, builds the fragment from its class name and args and adds it
                    // under the tab tag, which lets FindFragmentByTag in AddTab find it after a
                    // restore. Later shows only reattach it.
                    if (newTab.fragment == null)
                    {
                        newTab.fragment = Fragment.Instantiate(_activity, newTab.clss.Name, newTab.args);
                        ft.Add(_containerId, newTab.fragment, newTab.tag);
                    }
                    else
                    {
                        ft.Attach(newTab.fragment);
                    }
                }

                _lastTab = newTab;
                ft.Commit();
                // Restyling runs after the commit and only when the tab changed.
                SetTabImageOnChanging(tabId);
            }

            if (tabChangedEvent != null)
                tabChangedEvent(newTab, EventArgs.Empty);

        }

        /// <summary>
        /// Finds the item's list index by tab id and uses it as the TabWidget child index. For
        /// example, with items A, B and C and tabId B, all three are reset to normal, then child 1
        /// gets B's selected images and a black title. If no item matches, every tab stays in the
        /// normal style.
        /// </summary>
        private void SetTabImageOnChanging(string tabId)
        {
            disableAllTabs();
            int i = 0;
            cTabItem selTab = null;
            foreach (cTabItem lTabItem in _lstTabImages)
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
                setTabIndicatorView(v, icon, left, right, bck, selTab.titolo, Color.Black);
            }
        }

        /// <summary>
        /// Sets every tab view back to its normal images and a grey title; a missing child view is
        /// skipped.
        /// </summary>
        private void disableAllTabs()
        {
            for (int index = 0; index < _lstTabImages.Count; index++)
            {
                var v = _tabHost.TabWidget.GetChildTabViewAt(index);
                if (v != null)
                {
                    cTabItem lTabItem = _lstTabImages[index];
                    setTabIndicatorView(v, lTabItem.imgIcon, lTabItem.imgLeft, lTabItem.imgRight, lTabItem.imgBackground, lTabItem.titolo, Color.Rgb(200,200,200));
                }

            }
        }

        /// <summary>
        /// Inflates a new lTabCustom view with no parent and fills it. setTabIndicatorView is also
        /// used to restyle existing tab views in place.
        /// </summary>
        public View getTabIndicatorView(Context context, string tag, int aIcon, int aLeft, int aRight, int aBck, string aTitolo, Color aTitoloColor)
        {
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.lTabCustom, null);
            return setTabIndicatorView(view, aIcon, aLeft, aRight, aBck, aTitolo, aTitoloColor );
        }

        /// <summary>
        /// A border resource of 0 or an empty title hides that part with Gone; a later non-zero
        /// border makes its view visible again.
        /// </summary>
        private View setTabIndicatorView(View aView, int aIcon, int aLeft, int aRight, int aBck, string aTitolo, Color aTitoloColor)
        {
            // The background and main icon are always set; the borders and title below depend on
            // their values.
            LinearLayout lLinearLayout = (LinearLayout)aView.FindViewById(Resource.Id.bckTab);
            ImageView imgSx = (ImageView)aView.FindViewById(Resource.Id.imgLeftBorder);
            ImageView imgMain = (ImageView)aView.FindViewById(Resource.Id.imgTab);
            ImageView imgDx = (ImageView)aView.FindViewById(Resource.Id.imgRightBorder);
            TextView lLbl = (TextView)aView.FindViewById(Resource.Id.txtTitolo);
            lLinearLayout.SetBackgroundResource(aBck);
            imgMain.SetImageResource(aIcon);
            if (aLeft != 0)
            {
                imgSx.SetImageResource(aLeft);
                imgSx.Visibility = ViewStates.Visible;
            }
            else
                imgSx.Visibility = ViewStates.Gone;

            imgDx.SetImageResource(aRight);
            if (aRight != 0)
            {
                imgDx.SetImageResource(aRight);
                imgDx.Visibility = ViewStates.Visible;
            }
            else
                imgDx.Visibility = ViewStates.Gone;
            if (aTitolo != "")
            {
                lLbl.Text = aTitolo;
                lLbl.SetTextColor(aTitoloColor);
            }
            else
                lLbl.Visibility = ViewStates.Gone;
            return aView;
        }

    }
}
