/*
 * Shows a list of news items, each row giving a title plus the day and abbreviated month of its
 * date. When vNews has no list yet, it asks the view model for a news refresh and fills the
 * ListView from the view model's stored news in the refresh callback. When it already holds a
 * list, it rereads the stored news directly.
 */
using System.Collections.Generic;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BaseLib.ViewModel;
using BaseLib;
using BaseLib.Database;

namespace TelveVex.Andro
{
    //*************************************
    /// <summary>
    /// Adapter per le news
    /// </summary>
    public class newsAdapter : Android.Widget.BaseAdapter<string>
    {
        private List<cNotizia> items;
        private FragmentActivity context;

        public newsAdapter(FragmentActivity context, List<cNotizia> items) : base()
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
            get { return items[position].titolo; }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        /// <summary>
        /// Rows are recycled through convertView, and every text is set on each call, so a reused
        /// row never keeps another item's values.
        /// </summary>
        public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent)
        {
            var view = convertView;
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.newsitem, null);
            }

            var tvDescrizione = view.FindViewById<TextView>(Resource.Id.tvDescrizione);
            var tvGiorno = view.FindViewById<TextView>(Resource.Id.tvGiorno);
            var tvMese = view.FindViewById<TextView>(Resource.Id.tvMese);

            tvDescrizione.Text = items[position].titolo;
            // The date is converted once for each field. "dd" gives a two-digit day (5 becomes
            // 05), and "MMM" gives the month abbreviation of the current culture.
            tvGiorno.Text = System.Convert.ToDateTime(items[position].dataNotizia).ToString("dd");
            tvMese.Text = System.Convert.ToDateTime(items[position].dataNotizia).ToString("MMM");

            return view;
        }
    }

    //*************************************
    /// <summary>
    /// Lista news
    /// </summary>
    public class vNews : Fragment
    {
        private List<cNotizia> _lstNews;

        private ListView listViewNews;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public void reloadData()
        {
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.news, container, false);

            listViewNews = view.FindViewById<ListView>(Resource.Id.listViewNews);

            //Scarico le news
            if (_lstNews == null)
                cWelnofenViewModel.Instance.refreshNotizie(refreshNotizieCallBack, true);
            else
            {
                // A list from an earlier view means the news was already fetched, so the stored
                // copy is reused without calling refreshNotizie again.
                _lstNews = cWelnofenViewModel.Instance.getNotizie();
                listViewNews.Adapter = new newsAdapter(Activity, _lstNews);
            }

            return view;
        }


        /// <summary>
        /// Reads the list back from the view model rather than from aNotizie. On error the ListView
        /// keeps whatever adapter it had, which is none on the first load.
        /// </summary>
        public void refreshNotizieCallBack(List<cNotizia> aNotizie, bool aErrore)
        {
            if (!aErrore)
            {
                _lstNews = cWelnofenViewModel.Instance.getNotizie();
                listViewNews.Adapter = new newsAdapter(Activity, _lstNews);
            }
        }

    }
}
