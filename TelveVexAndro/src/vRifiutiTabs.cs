/*
 * Builds a tabbed section with a pickup-calendar list, a searchable product list, a map with pins
 * and one more tab fragment. RifiutiTabAdapter creates each tab's fragment lazily and keeps it in
 * a field, so that reloadView and the menu calls reach the same instances the pager shows. The two
 * list fragments fetch their rows from cWelnofenViewModel.Instance when they resume and give them
 * to adapters that style each recycled row. Row clicks open detail activities with a slide
 * animation. A caller has to fill listTitle and listIcon before the pager asks for Count, icons or
 * items.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.Fragment.App;

using BaseLib.Database;
using BaseLib.ViewModel;
using DK.Ostebaronen.Droid.ViewPagerIndicator;
using DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces;

namespace TelveVex.Andro
{
    /// <summary>
    /// Adapter over calendar entries. The indexer returns COMUNE, while GetView draws from
    /// DATA_RACCOLTA and RIFIUTO. It keeps the list it was given, so when the fragment replaces its
    /// dataset it has to build a new adapter.
    /// </summary>
    public class calendarioAdapter : BaseAdapter<String>
    {
        List<cCalendario> items;
        FragmentActivity context;

        public calendarioAdapter(FragmentActivity context, List<cCalendario> items)
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override String this[int position]
        {
            get { return items[position].COMUNE; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        /// <summary>
        /// A recycled convertView keeps every colour and visibility the previous row set, so each
        /// branch below sets all of them again.
        /// </summary>
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;

            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.rows_calendario, null);
            }

            TextView descTip = view.FindViewById<TextView>(Resource.Id.descTip);
            TextView giorno = view.FindViewById<TextView>(Resource.Id.giorno);
            RelativeLayout dateLay = view.FindViewById<RelativeLayout>(Resource.Id.dateLay);
            TextView dayTv = view.FindViewById<TextView>(Resource.Id.dayTv);
            TextView monthTv = view.FindViewById<TextView>(Resource.Id.monthTv);
            ImageView iconTv = view.FindViewById<ImageView>(Resource.Id.iconTv);
            RelativeLayout subRowLay = view.FindViewById<RelativeLayout>(Resource.Id.subRowLay);
            LinearLayout coloreRifiutoLayout = view.FindViewById<LinearLayout>(Resource.Id.coloreRifiutoLayout);
            LinearLayout coloreRifiutoWhiteLayout = view.FindViewById<LinearLayout>(Resource.Id.coloreRifiutoWhiteLayout);

            RelativeLayout rowTabLay = view.FindViewById<RelativeLayout>(Resource.Id.rowTabLay);

            ImageView arrowWhite = view.FindViewById<ImageView>(Resource.Id.arrowWhite);
            ImageView arrowGrey = view.FindViewById<ImageView>(Resource.Id.arrowGrey);
            ImageView statusWhiteImg = view.FindViewById<ImageView>(Resource.Id.statusWhiteImg);

            giorno.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            monthTv.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            dayTv.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            descTip.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);

            // The conversion and formatting use the current culture: "dddd" gives the full weekday
            // name (uppercased), "dd" a two-digit day and "MMM" the abbreviated month.
            DateTime data = Convert.ToDateTime(items[position].DATA_RACCOLTA);
            giorno.Text = data.ToString("dddd").ToUpper();
            dayTv.Text = data.ToString("dd");
            monthTv.Text = data.ToString("MMM");

            // One lookup by the row's code supplies the description, icon name and colour; the
            // colour fills both subRowLay and coloreRifiutoLayout for every row.
            sRifiutoInfo rifiutoInfo = cWelnofenViewModel.Instance.getRifiutoInfo(items[position].RIFIUTO);
            descTip.Text = rifiutoInfo.descrizione;
            int resourceForIco = context.Resources.GetIdentifier(rifiutoInfo.icoName.Substring(0, rifiutoInfo.imgName.IndexOf(".")), "drawable", context.PackageName);
            iconTv.SetImageResource(resourceForIco);

            subRowLay.SetBackgroundColor(new Android.Graphics.Color(rifiutoInfo.colore.r, rifiutoInfo.colore.g, rifiutoInfo.colore.b));
            coloreRifiutoLayout.SetBackgroundColor(new Android.Graphics.Color(rifiutoInfo.colore.r, rifiutoInfo.colore.g, rifiutoInfo.colore.b));

            // This is an exact comparison with tomorrow at midnight. On day 10, an entry for day
            // 11 at 00:00 gets the white highlighted style, but an entry for day 11 at 08:00 falls
            // to the grey style.
            if (data == DateTime.Today.AddDays(1))
            {
                rowTabLay.SetBackgroundColor(Android.Graphics.Color.White);
                arrowWhite.Visibility = ViewStates.Gone;
                arrowGrey.Visibility = ViewStates.Visible;
                statusWhiteImg.Visibility = ViewStates.Visible;
                descTip.SetTextColor(Android.Graphics.Color.White);
                giorno.SetTextColor(new Android.Graphics.Color(rifiutoInfo.colore.r, rifiutoInfo.colore.g, rifiutoInfo.colore.b));
                coloreRifiutoWhiteLayout.SetBackgroundColor(new Android.Graphics.Color(rifiutoInfo.colore.r, rifiutoInfo.colore.g, rifiutoInfo.colore.b));
                // The date badge background is cast to GradientDrawable and changed on its own copy
                // (Mutate), so the layout must give dateLay a shape drawable; both branches reset fill
                // and stroke because recycled rows keep the previous row's colours.
                GradientDrawable dateBadge = (GradientDrawable)dateLay.Background.Mutate();
                dateBadge.SetColor(Android.Graphics.Color.White);
                dateBadge.SetStroke(4, Android.Graphics.Color.White);
            }
            else
            {
                // Default style: grey row (230), black description, white weekday text and a grey
                // (193) date badge.
                rowTabLay.SetBackgroundColor(new Android.Graphics.Color(230, 230, 230));
                arrowWhite.Visibility = ViewStates.Visible;
                arrowGrey.Visibility = ViewStates.Gone;
                statusWhiteImg.Visibility = ViewStates.Gone;
                descTip.SetTextColor(Android.Graphics.Color.Black);
                giorno.SetTextColor(Android.Graphics.Color.White);
                coloreRifiutoWhiteLayout.SetBackgroundColor(new Android.Graphics.Color(230, 230, 230));
                GradientDrawable dateBadge = (GradientDrawable)dateLay.Background.Mutate();
                dateBadge.SetColor(Android.Graphics.Color.Rgb(193, 193, 193));
                dateBadge.SetStroke(4, Android.Graphics.Color.Rgb(193, 193, 193));
            }

            return view;
        }
    }
    /// <summary>
    /// Fragment showing the calendar list. Its dataset loads lazily and is kept across resumes.
    /// </summary>
    public class vCalendario : AndroidX.Fragment.App.Fragment
    {
        ListView tabRitiri;

        List<cCalendario> _dataset;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.tabCalendario, container, false);

            tabRitiri = view.FindViewById<ListView>(Resource.Id.tabRitiri);

            // Clicks read _dataset at the clicked position, so _dataset must be the same list the
            // current adapter shows. The entry's RIFIUTO code is sent to vCalendarioDett as
            // "rifiutoCode".
            tabRitiri.ItemClick += (sender, e) =>
            {
                Intent intent = new Intent(Activity, typeof(vCalendarioDett));
                intent.PutExtra("rifiutoCode", _dataset[e.Position].RIFIUTO);
                StartActivity(intent);
                Activity.OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);
            };

            return view;
        }
        /// <summary>
        /// Data loads only when nothing is loaded yet, but a fresh adapter is bound on every
        /// resume. A dataset replaced through reloadData therefore appears on the next resume.
        /// </summary>
        public override void OnResume()
        {
            base.OnResume();

            cWelnofenViewModel.Instance.SendAnalyticScreen("CALENDARIO");

            if (_dataset == null)
                reloadData();

            tabRitiri.Adapter = new calendarioAdapter(Activity, _dataset);
        }
        /// <summary>
        /// Does nothing while the fragment is detached. Otherwise it refetches when there is no
        /// data yet or when the "forceRefresh" setting is true. It does not rebind the list itself.
        /// </summary>
        public void reloadData()
        { 
            if (Activity == null)
                return;

            string lError = "";

            if (_dataset == null || cWelnofenViewModel.Instance.vmSettings.GetSettingBool("forceRefresh"))
            {
                _dataset = cWelnofenViewModel.Instance.getCalendario("", out lError);
            }
        }
    }

    /// <summary>
    /// Adapter for product search results; both the indexer and the row text come from tableDescr.
    /// </summary>
    public class ricercaRifiutoAdapter : BaseAdapter<String>
    {
        List<cProducts> items;
        Activity context;

        public ricercaRifiutoAdapter(Activity context, List<cProducts> items)
        {
            this.context = context;
            this.items = items;
        }
        public override long GetItemId(int position)
        {
            return position;
        }
        public override String this[int position]
        {
            get { return items[position].tableDescr; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.rows_ricercaRifiuto, null);

            // Colours and typeface are set on every bind because rows are recycled.
            view.SetBackgroundColor(Android.Graphics.Color.Rgb(230, 230, 230));
            TextView titleTv = view.FindViewById<TextView>(Resource.Id.titleTv);
            titleTv.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, Android.Graphics.TypefaceStyle.Normal);
            titleTv.SetTextColor(Android.Graphics.Color.Rgb(108, 108, 108));

            titleTv.Text = items[position].tableDescr;
            // Capitalises only the first character; an empty tableDescr makes titleTv.Text[0] throw.
            titleTv.Text = titleTv.Text[0].ToString().ToUpper() + titleTv.Text.Substring(1);

            return view;
        }
    }
    /// <summary>
    /// Fragment with a search box over a product list; each text change replaces the list and the
    /// adapter.
    /// </summary>
    public class vCercaRifiuto : AndroidX.Fragment.App.Fragment
    {
        /// <summary>
        /// True from OnCreateView until the end of OnResume. While it is true, TextChanged does not
        /// query or rebind.
        /// </summary>
        bool _loading;
        ListView _table;
        EditText _search;

        List<cProducts> _productList;
        /// <summary>
        /// Profile id used at the last bind. It starts at 0, and the Adapter == null check still
        /// forces the first bind if the profile id is also 0.
        /// </summary>
        int _oldProfiloId;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            _loading = true;
            View view = inflater.Inflate(Resource.Layout.tabRifiuti, container, false);

            _table = view.FindViewById<ListView>(Resource.Id.table);
            _search = view.FindViewById<EditText>(Resource.Id.search);
            TextView headTitle = view.FindViewById<TextView>(Resource.Id.headTitle);

            headTitle.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);

            // The keyboard is hidden only for an Enter key event on its Up action. Editor actions
            // that arrive with a null Event are ignored.
            _search.EditorAction += delegate (object sender, TextView.EditorActionEventArgs e)
            {
                if (e.Event != null && e.Event.KeyCode == Android.Views.Keycode.Enter)
                {
                    if (e.Event.Action == KeyEventActions.Up)
                    {
                        hideKeyboard();
                    }
                }
            };

            _search.Text = "";

            // Each change runs getRifiuti with the whole current text and binds a new adapter to
            // the result.
            _search.TextChanged += delegate
            {
                if (_loading)
                    return;

                _productList = cWelnofenViewModel.Instance.getRifiuti(_search.Text);
                _table.Adapter = new ricercaRifiutoAdapter(Activity, _productList);
            };

            // Only the row position is sent as "productSelectedIdx", not the product itself.
            _table.ItemClick += (sender, e) =>
            {
                Intent intent = new Intent(Activity, typeof(vRifiuto));
                intent.PutExtra("productSelectedIdx", e.Position);
                StartActivity(intent);
                Activity.OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);
            };

            _table.Divider = null;
            _table.DividerHeight = 0;

            return view;
        }
        public override void OnResume()
        {
            base.OnResume();
            cWelnofenViewModel.Instance.SendAnalyticScreen("GLOSSARIO");

            try
            {
                // On the first resume the list is fetched with the search text as it stands, which
                // is empty after OnCreateView.
                if (_productList == null)
                    reloadTableRifiuti();

                // Rebinds when the selected profile changed since the last bind or when no adapter
                // exists yet. A profile change rebinds the existing _productList without
                // refetching it.
                if (_oldProfiloId != cWelnofenViewModel.Instance.ProfiloSelezionato.id || _table.Adapter == null)
                {
                    _oldProfiloId = cWelnofenViewModel.Instance.ProfiloSelezionato.id;
                    _table.Adapter = new ricercaRifiutoAdapter(Activity, _productList);
                }
            }
            catch
            { }
            // Cleared only after the initial load and bind, so later text changes start triggering
            // searches.
            _loading = false;

        }
        void hideKeyboard()
        {
            // The token comes from the search field, so the keyboard is hidden from that field's
            // window.
            InputMethodManager manager = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            manager.HideSoftInputFromWindow(_search.WindowToken, 0);
        }
        /// <summary>
        /// Follows the same rule as vCalendario.reloadData: skip when detached, refetch when empty
        /// or when "forceRefresh" is set. It filters by the current search text.
        /// </summary>
        public void reloadTableRifiuti()
        {
            if (Activity == null)
                return;
            if (_productList == null || cWelnofenViewModel.Instance.vmSettings.GetSettingBool("forceRefresh"))
            {
                _productList = cWelnofenViewModel.Instance.getRifiuti(_search.Text);
            }
        }
    }

    /// <summary>
    /// Pager adapter that builds up to four tab fragments on demand and caches each one in its own
    /// field.
    /// </summary>
    public class RifiutiTabAdapter : FragmentPagerAdapter, IIconPageAdapter
    {
        vCalendario _calendario;
        vConferimento _conferimento;
        vCercaRifiuto _glossario;
        UtilityLib.Andro.vBaseMapSherlock _mappa;
        /// <summary>
        /// Click handler passed to the map fragment when it is created.
        /// </summary>
        EventHandler _annotationClick;

        /// <summary>
        /// Public lists the caller must assign. Count comes from listTitle, while icons and the
        /// index shift in GetItem come from listIcon.
        /// </summary>
        public List<string> listTitle;
        public List<int> listIcon;

        AndroidX.Fragment.App.FragmentManager mFragmentManager;
        public RifiutiTabAdapter(AndroidX.Fragment.App.FragmentManager aFragmentManager, EventHandler aAnnotationClick) : base(aFragmentManager)
        {
            mFragmentManager = aFragmentManager;
            _annotationClick = aAnnotationClick;
        }
        public int GetIconResId(int index)
        {
            return listIcon[index];
        }

        public override int Count
        {
            get { return listTitle.Count; }
        }

        public override AndroidX.Fragment.App.Fragment GetItem(int position)
        {
            AndroidX.Fragment.App.Fragment ret = null;

            int idx = position;
            // With fewer than four icons every position moves up by one, dropping the calendar.
            // For example, with three icons position 0 gives the case 1 fragment (_conferimento)
            // and position 2 gives the map.
            if (listIcon.Count < 4)
                ++idx;
            switch (idx)
            {
                case 0:
                    if (_calendario == null)
                        _calendario = new vCalendario();
                    ret = _calendario;
                    break;
                case 1:
                    if (_conferimento == null)
                        _conferimento = new vConferimento();
                    ret = _conferimento;
                    break;
                case 2:
                    if (_glossario == null)
                        _glossario = new vCercaRifiuto();
                    ret = _glossario;
                    break;
                case 3:
                    if (_mappa == null)
                    {
                        // The map is created once and reused, so later changes to its pins go
                        // through reloadView(3).
                        _mappa = new UtilityLib.Andro.vBaseMapSherlock(true, true, _annotationClick, null, 0);

                        // Pins are loaded only when the map is first created; after that, SetPins
                        // is called again only from reloadView.
                        cWelnofenViewModel.Instance.getAllPinItems(out List<UtilityLib.General.cPinGroupItem> groupList, out List<UtilityLib.General.cPinItem> pinList);
                        _mappa.SetPins(groupList, pinList);
                    }
                    ret = _mappa;
                    break;
            }
            return ret;
        }

        /// <summary>
        /// Titles are indexed by pager position, without the shift used in GetItem.
        /// </summary>
        public override Java.Lang.ICharSequence GetPageTitleFormatted(int position)
        {
            return new Java.Lang.String(listTitle[position]);
        }

        /// <summary>
        /// aViewIndex uses the same numbering as the cases in GetItem (0 calendar, 1 _conferimento,
        /// 2 glossary, 3 map), not the pager position. Only fragments already created are touched,
        /// and index 2 does nothing.
        /// </summary>
        public void reloadView(int aViewIndex)
        {
            switch (aViewIndex)
            {
                case 0:
                    _calendario?.reloadData();
                    break;

                case 1:
                    _conferimento?.reloadData();
                    break;

                case 2:
                    break;
                case 3:
                    // The map is refreshed in place by fetching all pin groups and pins again.
                    if (_mappa != null)
                    {
                        cWelnofenViewModel.Instance.getAllPinItems(out List<UtilityLib.General.cPinGroupItem> groupList, out List<UtilityLib.General.cPinItem> pinList);
                        _mappa.SetPins(groupList, pinList);
                    }
                    break;
            }
        }
        /// <summary>
        /// Options menu calls are forwarded only to the map, and only once it exists; before that
        /// the menu gets no map items.
        /// </summary>
        public void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater)
        {
            if (_mappa != null)
                _mappa.OnCreateOptionsMenu(menu, inflater);
        }
        /// <summary>
        /// Returns false, meaning not handled, while the map has not been created.
        /// </summary>
        public bool OnOptionsItemSelected(IMenuItem item)
        {
            if (_mappa != null)
                return _mappa.OnOptionsItemSelected(item);
            else
                return false;
        }
    }
}
