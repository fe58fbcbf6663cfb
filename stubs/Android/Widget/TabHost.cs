// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    // Tabs with indicator views in its TabWidget; the first tab added becomes current, and a
    // change of the current tab tells the listener. A touch on an indicator selects its tab.
    public partial class TabHost : FrameLayout
    {
        readonly List<TabSpec> _tabs = new List<TabSpec>();
        IOnTabChangeListener _listener;
        TabWidget _tabWidget;
        int _currentTab = -1;

        public TabHost(Context context) : base(context) { }

        public TabWidget TabWidget
        {
            get
            {
                if (_tabWidget == null)
                {
                    _tabWidget = FindViewById(Android.Resource.Id.Tabs) as TabWidget;
                    // If no TabWidget has the tabs id, Android's TabHost throws, but this stub
                    // makes one and inserts it as child 0.
                    if (_tabWidget == null)
                    {
                        _tabWidget = new TabWidget(Context);
                        AddView(_tabWidget, 0);
                    }
                }
                return _tabWidget;
            }
        }

        public TabSpec NewTabSpec(string tag) => new TabSpec(tag);

        public void SetOnTabChangedListener(IOnTabChangeListener l) => _listener = l;

        public void AddTab(TabSpec tabSpec)
        {
            View lIndicator = tabSpec.IndicatorView;
            if (lIndicator == null)
                lIndicator = new TextView(Context) { Text = tabSpec.Label ?? tabSpec.Tag };
            int lIndex = _tabs.Count;
            lIndicator.Click += (sender, e) => CurrentTab = lIndex;
            TabWidget.AddView(lIndicator);
            _tabs.Add(tabSpec);
            // The view the factory makes is thrown away, and each factory runs once when its tab
            // is added. Android instead creates the content when the tab first becomes current and
            // shows it in the tab content frame.
            tabSpec.ContentFactory?.CreateTabContent(tabSpec.Tag);
            if (_currentTab == -1) CurrentTab = 0;
        }

        public void ClearAllTabs()
        {
            TabWidget.RemoveAllViews();
            _tabs.Clear();
            _currentTab = -1;
        }

        public int CurrentTab
        {
            get => _currentTab;
            set
            {
                if (value < 0 || value >= _tabs.Count || value == _currentTab) return;
                _currentTab = value;
                _listener?.OnTabChanged(_tabs[value].Tag);
            }
        }

        public partial interface IOnTabChangeListener
        {
            void OnTabChanged(string tabId);
        }

        public partial interface ITabContentFactory
        {
            View CreateTabContent(string tag);
        }

        public partial class TabSpec : Java.Lang.Object
        {
            internal TabSpec(string tag) { Tag = tag; }

            public string Tag { get; private set; }
            internal string Label;
            internal View IndicatorView;
            internal ITabContentFactory ContentFactory;

            public TabSpec SetIndicator(string label) { Label = label; IndicatorView = null; return this; }
            public TabSpec SetIndicator(View view) { IndicatorView = view; return this; }
            public TabSpec SetContent(ITabContentFactory contentFactory) { ContentFactory = contentFactory; return this; }
        }
    }

    public partial class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context) { }

        public View GetChildTabViewAt(int index) => GetChildAt(index);
    }
}
