/*
 * Builds an information section made of two swipeable tabs. vInfo creates the tab titles and icons
 * in OnCreate, then in OnCreateView hands them to an InfoTabAdapter that backs a ViewPager and a
 * TabPageIndicator. The adapter creates the customer-service page and the offices page on demand
 * and keeps each instance for reuse. The customer-service page sets its labels to the shared
 * normal font and wires its buttons to dial numbers or compose an email, all taken from the view
 * model singleton. The offices page loads offices from the view model, lists them through
 * sportelliAdapter, and opens a map activity for a tapped office.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BaseLib;
using BaseLib.Database;
using BaseLib.ViewModel;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using static AndroidX.ViewPager.Widget.ViewPager;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
    /// <summary>
    /// Pager adapter that also supplies tab icons to the indicator. Titles and icons are matched by
    /// index, so both lists must have the same length and order.
    /// </summary>
    public class InfoTabAdapter : FragmentPagerAdapter, DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces.IIconPageAdapter
    {
        /// <summary>
        /// Page fragments are created lazily in GetItem and kept here, so a repeated request for
        /// the same position returns the same instance.
        /// </summary>
        private vServizioClienti _servizioClienti;
        private vSportelli _sportelli;

        private List<string> _listTitle;
        private List<int> _listIcon;
        private AndroidX.Fragment.App.FragmentManager mFragmentManager;
        private AndroidX.Fragment.App.FragmentTransaction mCurTransaction;

        /// <summary>
        /// Keeps references to the caller's lists, so later changes to them show up in Count and in
        /// the titles after another NotifyDataSetChanged.
        /// </summary>
        public InfoTabAdapter(AndroidX.Fragment.App.FragmentManager aFragmentManager, List<string> aTitles, List<int> aListIcon) : base(aFragmentManager)
        {
            mFragmentManager = aFragmentManager;
            _listTitle = aTitles;
            _listIcon = aListIcon;

            NotifyDataSetChanged();
        }

        /// <summary>
        /// The tab indicator calls this to draw each tab's icon; an index outside the icon list
        /// throws ArgumentOutOfRangeException.
        /// </summary>
        public int GetIconResId(int index)
        {
            return _listIcon[index];
        }

        /// <summary>
        /// The page count follows the title list, so the titles, not the icons, decide how many
        /// tabs appear.
        /// </summary>
        public override int Count
        {
            get { return _listTitle.Count; }
        }

        /// <summary>
        /// Only positions 0 and 1 map to a page, and any other position returns null, so the title
        /// list passed in must hold at most two entries. FragmentPagerAdapter asks for a position
        /// only when its fragment manager holds no fragment for it yet.
        /// </summary>
        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            AndroidX.Fragment.App.Fragment lFragment = null;

            switch (position)
            {
                case 0: // Servizio Clienti
                    if (_servizioClienti == null)
                        _servizioClienti = new vServizioClienti();
                    lFragment = _servizioClienti;

                    break;
                case 1: // Sportelli
                    if (_sportelli == null)
                        _sportelli = new vSportelli();
                    lFragment = _sportelli;
                    break;
            }

            return lFragment;
        }

        /// <summary>
        /// Wraps the plain title in a Java string because the indicator reads titles as a Java
        /// ICharSequence.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(_listTitle[position]);
        }
    }

    /// <summary>
    /// Hosts the information tabs. OnCreate fills the title and icon lists before OnCreateView
    /// builds the adapter, which depends on them.
    /// </summary>
    public class vInfo : Fragment
    {
        private List<string> _listTitle;
        private List<int> _listIcon;

        private AndroidX.ViewPager.Widget.ViewPager _pager;
        private InfoTabAdapter _adapter;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            initTabs();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.info, container, false);

            // The child fragment manager is used because the tab pages live inside this fragment
            // rather than directly in the activity. A new adapter is built each time the view is
            // created, reading the lists made in OnCreate.
            _adapter = new InfoTabAdapter(ChildFragmentManager, _listTitle, _listIcon);
            _pager = view.FindViewById<AndroidX.ViewPager.Widget.ViewPager>(Resource.Id.pager_info);
            _pager.Adapter = _adapter;

            TabPageIndicator lIndicator = view.FindViewById<TabPageIndicator>(Resource.Id.indicator_info);
            // Linked after the adapter is assigned, since the indicator builds its tabs from the
            // pager's adapter.
            lIndicator.SetViewPager(_pager);

            return view;
        }

        #region Function
        public void reloadData()
        {
        }

        /// <summary>
        /// Adds each title together with its icon, so index i of both lists describes the same tab.
        /// Index 0 is Servizio Clienti and index 1 is Sportelli, matching the cases in
        /// InfoTabAdapter.GetItem.
        /// </summary>
        public void initTabs()
        {
            _listIcon = new List<int>();
            _listTitle = new List<string>();
            _listTitle.Add("Servizio Clienti"); _listIcon.Add(Resource.Drawable.people_menu);
            _listTitle.Add("Sportelli"); _listIcon.Add(Resource.Drawable.office_menu);
        }
        #endregion
    }

    //*************************************
    /// <summary>
    /// Servizio Clienti
    /// </summary>
    public class vServizioClienti : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.servizio_clienti, container, false);

            TextView textView14 = view.FindViewById<TextView>(Resource.Id.textView14);
            TextView textView15 = view.FindViewById<TextView>(Resource.Id.textView15);
            TextView textView17 = view.FindViewById<TextView>(Resource.Id.textView17);
            TextView textView18 = view.FindViewById<TextView>(Resource.Id.textView18);
            TextView textView19 = view.FindViewById<TextView>(Resource.Id.textView19);
            TextView textView23 = view.FindViewById<TextView>(Resource.Id.textView23);
            TextView textView24 = view.FindViewById<TextView>(Resource.Id.textView24);
            TextView textView25 = view.FindViewById<TextView>(Resource.Id.textView25);
            TextView textView8 = view.FindViewById<TextView>(Resource.Id.textView8);
            TextView textView14i = view.FindViewById<TextView>(Resource.Id.textView14);
            TextView textView16 = view.FindViewById<TextView>(Resource.Id.textView16);

            textView14.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView15.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView17.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView18.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView19.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView23.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView24.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView25.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView8.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView14i.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            textView16.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);

            ImageButton btnCallHydro = view.FindViewById<ImageButton>(Resource.Id.btnCallHydro);       
            // Each call button reads its number from the view model at click time, so a number
            // changed after the view was built is still the one dialed.
            btnCallHydro.Click += delegate
            {
                oAppManager.Instance.callNumber(cWelnofenViewModel.Instance.telIdro);
            };

            ImageButton btnCallWaste = view.FindViewById<ImageButton>(Resource.Id.btnCallWaste);
            btnCallWaste.Click += delegate
            {
                oAppManager.Instance.callNumber(cWelnofenViewModel.Instance.telRifiuti);
            };

            ImageButton btnCallFaults = view.FindViewById<ImageButton>(Resource.Id.btnCallFaults);
            btnCallFaults.Click += delegate
            {
                oAppManager.Instance.callNumber(cWelnofenViewModel.Instance.telGuasti);
            };

            ImageButton btnmail = view.FindViewById<ImageButton>(Resource.Id.btnmail);
            btnmail.Click += delegate
            {
                // The address, subject and body all come from the view model when the button is
                // tapped, not when the view is created.
                oAppManager.Instance.sendEmail(cWelnofenViewModel.Instance.emailAddress,
                    cWelnofenViewModel.Instance.emailSubject, cWelnofenViewModel.Instance.emailBody, false);
            };

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // Reports this screen to analytics on every resume, not only on the first display.
            cWelnofenViewModel.Instance.SendAnalyticScreen("SERVIZIO_CLIENTI");
        }
    }

    //*************************************
    /// <summary>
    /// Lista sportelli
    /// </summary>
    public class sportelliAdapter : Android.Widget.BaseAdapter<string>
    {
        /// <summary>
        /// Offices shown in the list. The string indexer returns each office's comune field.
        /// </summary>
        private List<cUfficio> items;
        private FragmentActivity context;

        public sportelliAdapter(FragmentActivity context, List<cUfficio> items) : base()
        {
            this.context = context;
            this.items = items;
        }

        public override long GetItemId(int position)
        {
            return position;
        }

        public override string this[int position]
        {
            get { return items[position].comune; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Rows are recycled through convertView, so every text and visibility is set again on each
        /// call. Otherwise a reused row would keep the text or hours of the office it showed
        /// before.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                // Inflated without a parent, so the row's root layout parameters are not taken
                // from the list.
                view = context.LayoutInflater.Inflate(Resource.Layout.sportelliitem, null);
            }

            var tvComune = view.FindViewById<TextView>(Resource.Id.textLittle);
            var tvDescrizione = view.FindViewById<TextView>(Resource.Id.textVeryLittle);
            var tvOrari1G = view.FindViewById<TextView>(Resource.Id.tvOrari1G);
            var tvOrari1P = view.FindViewById<TextView>(Resource.Id.tvOrari1P);
            var tvOrari1GP = view.FindViewById<TextView>(Resource.Id.tvOrari1GP);

            var tvOrari2G = view.FindViewById<TextView>(Resource.Id.tvOrari2G);
            var tvOrari2P = view.FindViewById<TextView>(Resource.Id.tvOrari2P);
            var tvOrari2GP = view.FindViewById<TextView>(Resource.Id.tvOrari2GP);

            tvComune.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            tvDescrizione.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            tvComune.Text = items[position].comune;
            tvDescrizione.Text = items[position].indirizzo;

            // Hides the first hours row before filling it, so an office with no hours entries
            // shows none. For example, an office with one entry in lstOrari shows row 1 and leaves
            // row 2 hidden by the block below.
            tvOrari1G.Visibility = ViewStates.Gone;
            tvOrari1P.Visibility = ViewStates.Gone;
            tvOrari1GP.Visibility = ViewStates.Gone;
            if (items[position].lstOrari.Count > 0)
                setOrari(items[position].lstOrari[0], tvOrari1G, tvOrari1P, tvOrari1GP);

            tvOrari2G.Visibility = ViewStates.Gone;
            tvOrari2P.Visibility = ViewStates.Gone;
            tvOrari2GP.Visibility = ViewStates.Gone;
            if (items[position].lstOrari.Count > 1)
                setOrari(items[position].lstOrari[1], tvOrari2G, tvOrari2P, tvOrari2GP);

            return view;
        }

        /// <summary>
        /// Fills one hours row from a dictionary. Its first key in enumeration order becomes the
        /// day label, and that key's value holds up to two time ranges. The dictionary needs at
        /// least one entry or lKeys[0] throws. Extra keys, and time ranges past the second, are not
        /// shown.
        /// </summary>
        private void setOrari(Dictionary<string, string[]> aOrari, TextView aGiorni, TextView aOrari1, TextView aOrari2)
        {
            aGiorni.Visibility = ViewStates.Visible;

            List<string> lKeys = new List<string>(aOrari.Keys);
            aGiorni.Text = lKeys[0];
            string[] lOrari = aOrari[lKeys[0]];
            // When a range is missing, Invisible is used rather than Gone, so the empty slot keeps
            // its space in the row.
            if (lOrari.Length > 0)
            {
                aOrari1.Visibility = ViewStates.Visible;
                aOrari1.Text = lOrari[0];
            }
            else aOrari1.Visibility = ViewStates.Invisible;

            if (lOrari.Length > 1)
            {
                aOrari2.Visibility = ViewStates.Visible;
                aOrari2.Text = lOrari[1];
            }
            else aOrari2.Visibility = ViewStates.Invisible;
        }
    }

    public class vSportelli : Fragment
    {
        /// <summary>
        /// When false, tapping an office does nothing. The field is public so other code can turn
        /// map opening off.
        /// </summary>
        public Boolean canOpenMap = true;
        private List<cUfficio> _lstSportelli;

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.sportelli, container, false);

            // The list is read once per view creation and shared with the adapter, so e.Position
            // in the click handler indexes the same list the rows were drawn from.
            _lstSportelli = cWelnofenViewModel.Instance.getUffici();
            var listView = view.FindViewById<Android.Widget.ListView>(Resource.Id.listViewSportelli);
            listView.Adapter = new sportelliAdapter(Activity, _lstSportelli);

            listView.ItemClick += (sender, e) => {

                if (canOpenMap)
                {
                    openMap(_lstSportelli[e.Position]);
                }
            };

            return view;
        }

        /// <summary>
        /// Starts the map activity with a fixed title and the office's coordinates as extras. The
        /// pending-transition call follows StartActivity so the slide-up animation applies to that
        /// launch.
        /// </summary>
        public void openMap(cUfficio aUfficio)
        {
            Intent intent = new Intent(Activity, typeof(vMappa));
            intent.PutExtra("titoloMappa", "SPORTELLI");
            intent.PutExtra("coordLatitude", aUfficio.latitude);
            intent.PutExtra("coordLongitude", aUfficio.longitude);
            StartActivity(intent);
            Activity.OverridePendingTransition(Resource.Animation.slide_up_show, Resource.Animation.no_slide_out);
        }

        public override void OnResume()
        {
            base.OnResume();

            cWelnofenViewModel.Instance.SendAnalyticScreen("SPORTELLI_LISTA");
        }
    }
}
