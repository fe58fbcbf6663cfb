/*
 * Builds the waste section as three or four swipeable tabs, depending on the view model's
 * comuneConRitiroRifiuti flag. initTabs fills the titles and icons in OnCreate. OnCreateView then
 * shows one of two pager-and-indicator pairs according to that count and attaches a shared
 * RifiutiTabAdapter, which also reports map pin taps back through ClickAnnotation. Menu events are
 * passed to the adapter only while the last tab is showing. Each resume checks for a data refresh,
 * reloads tabs when a setting asks for it, and updates the hosting MainActivity.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using BaseLib.ViewModel;
using UtilityLib;
using BaseLib;
using Android.Content.PM;

namespace TelveVex.Andro
{
    public class vRifiuti : Fragment
    {
        private List<string> _listTitle;
        private List<int> _listIcon;

        private AndroidX.ViewPager.Widget.ViewPager _pager;
        private TabPageIndicator _indicator;
        private AndroidX.ViewPager.Widget.ViewPager _pagerThree;
        private TabPageIndicator _indicatorThree;

        private MainActivity _parent;
        private RifiutiTabAdapter _adapter;

        /// <summary>
        /// _parent is set only when the host is a MainActivity; otherwise it stays null and the ?.
        /// calls in OnResume do nothing.
        /// </summary>
        public override void OnAttach(Context context)
        {
            base.OnAttach(context);

            switch (context)
            {
                case MainActivity mainActivity:
                    _parent = mainActivity;
                    break;
            }
        }

        public static vRifiuti NewInstance()
        {
            return new vRifiuti();
        }

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            initTabs();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.rifiuti, container, false);

            Button btnSegnalazioni = view.FindViewById<Button>(Resource.Id.btnSegnalazioni);
            btnSegnalazioni.Click += delegate
            {
                StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(
                    cWelnofenViewModel.Instance.urlSegnalazioniReclami)));
            };

            // Needed for the system to call OnCreateOptionsMenu and OnOptionsItemSelected on this
            // fragment.
            HasOptionsMenu = true;

            // The adapter is created once and kept across view recreations, while the tab lists
            // are reassigned each time.
            if (_adapter == null)
                _adapter = new RifiutiTabAdapter(ChildFragmentManager, new EventHandler(ClickAnnotation));

            _adapter.listTitle = _listTitle;
            _adapter.listIcon = _listIcon;

            _pager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.pager);
            _indicator = view.FindViewById<TabPageIndicator>(Resource.Id.indicator);

            _pagerThree = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.pager3);
            _indicatorThree = view.FindViewById<TabPageIndicator>(Resource.Id.indicator3);

            // Three tabs use pager3 and indicator3, and four tabs use the other pair. The unused
            // pair is hidden with Gone so it takes no space.
            if (_listTitle.Count == 3)
            {
                _pager.Visibility = ViewStates.Gone;
                _indicator.Visibility = ViewStates.Gone;

                _pagerThree.Adapter = _adapter;
                _indicatorThree.SetViewPager(_pagerThree);
            }
            else
            {
                _pagerThree.Visibility = ViewStates.Gone;
                _indicatorThree.Visibility = ViewStates.Gone;

                _pager.Adapter = _adapter;
                _indicator.SetViewPager(_pager);
            }

            _adapter.NotifyDataSetChanged();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // The refresh check runs before reloadData, which then reads and clears the
            // forceRefresh setting.
            cWelnofenViewModel.Instance.checkIfNeedDataRefresh();
            reloadData();

            _parent?.showNavigationButtons();

            if (cWelnofenViewModel.Instance.showRitiriProssimoGiorno())
                _parent?.openPannelloGiornoDopo();
        }

        public override void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            // Returns early until OnCreate and OnCreateView have set these fields.
            if (_adapter == null || _listTitle == null || _pager == null || _pagerThree == null)
                return;

            // The adapter handles menus only on the last tab: index 3 when there are four tabs, or
            // index 2 when there are three because Calendario is absent.
            if ((_listTitle.Count == 4 && _pager.CurrentItem == 3) || (_listTitle.Count == 3 && _pagerThree.CurrentItem == 2))
                _adapter.OnCreateOptionsMenu(menu, inflater);

            base.OnCreateOptionsMenu(menu, inflater);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            if (_adapter == null || _listTitle == null || _pager == null || _pagerThree == null)
                return false;

            if ((_listTitle.Count == 4 && _pager.CurrentItem == 3) || (_listTitle.Count == 3 && _pagerThree.CurrentItem == 2))
                return _adapter.OnOptionsItemSelected(item);

            return base.OnOptionsItemSelected(item);
        }

        #region Function
        public void reloadData()
        {
            if (Activity != null)
            {
                // Both flags are cleared after the check, so one set flag causes at most one
                // reload.
                if (cWelnofenViewModel.Instance.vmSettings.GetSettingBool("forceRefresh"))
                {
                    _adapter?.reloadView(0);
                    _adapter?.reloadView(1);
                    _adapter?.reloadView(3);
                }

                cWelnofenViewModel.Instance.vmSettings.SetSettingBool("reloadTab", false);
                cWelnofenViewModel.Instance.vmSettings.SetSettingBool("forceRefresh", false);
            }
        }

        /// <summary>
        /// Calendario is added first only when the flag is on, so the other tabs shift. Mappa is
        /// index 3 with four tabs and index 2 with three.
        /// </summary>
        public void initTabs()
        {
            _listIcon = new List<int>();
            _listTitle = new List<string>();
            
            if (cWelnofenViewModel.Instance.comuneConRitiroRifiuti)
            {
                _listTitle.Add("Calendario");
                _listIcon.Add(Resource.Drawable.calendar_menu);
            }

            _listTitle.Add("Conferimento");
            _listIcon.Add(Resource.Drawable.rifiuti_menu);

            _listTitle.Add("Glossario");
            _listIcon.Add(Resource.Drawable.book_menu);

            _listTitle.Add("Mappa");
            _listIcon.Add(Resource.Drawable.map_menu);
        }
        #endregion


        #region Click
        /// <summary>
        /// Click su un pin della mappa
        /// </summary>
        public void ClickAnnotation(object s, EventArgs ev)
        {
            // The sender is expected to be a cPinItem; any other type throws InvalidCastException.
            UtilityLib.General.cPinItem lPin = (UtilityLib.General.cPinItem)s;

            if (lPin.ItemGroup == "uffici")
            {
                Intent intent = new Intent(Activity, typeof(vSportelliActivity));
                StartActivity(intent);
                Activity.OverridePendingTransition(Resource.Animation.slide_up_show, Resource.Animation.no_slide_out);
            }
            else
            {
                // Pins with an empty long description show no message. Otherwise the subtitle and
                // the description are separated by a blank line.
                if (lPin.LongDescription != "")
                    cWelnofenViewModel.Instance.vmMessage.ShowMessage(lPin.Title, lPin.SubTitle + "\n\n" + lPin.LongDescription, null);
            }
        }
        #endregion
    }
}
