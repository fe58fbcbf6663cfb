/*
 * Binds a list of cModalita records to ListView rows. For each row it looks up waste info by the
 * record's RIFIUTO through cWelnofenViewModel and shows that info's description, an icon found by
 * drawable name, and a background in the info's colour. The indexer returns COMUNE, but the rows
 * show the RIFIUTO info.
 */
using Android.Graphics;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BaseLib.Database;
using BaseLib.ViewModel;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace TelveVex.Andro
{
    public class conferimentoAdapter : BaseAdapter<string>
    {
        readonly List<cModalita> items;
        readonly FragmentActivity context;

        public conferimentoAdapter(FragmentActivity context, List<cModalita> items)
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
            get { return items[position].COMUNE; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            // A new row is inflated only when the ListView has no recycled view to offer. Every
            // field is set again below, so a recycled row keeps nothing from its earlier item.
            if (view == null)
                view = context.LayoutInflater.Inflate(Resource.Layout.rowconferimento, null);

            var lTxtRifiuto = view.FindViewById<TextView>(Resource.Id.Rifiuto);
            var imgIcon = view.FindViewById<ImageView>(Resource.Id.imgIcon);
            var bkLayer = view.FindViewById<LinearLayout>(Resource.Id.bkLayer);

            lTxtRifiuto.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);

            sRifiutoInfo lItemInfo = cWelnofenViewModel.Instance.getRifiutoInfo(items[position].RIFIUTO);

            // Text turns light gray only when the colour matches coloreIngombranti exactly on all
            // three channels; every other colour gets black text.
            if (lItemInfo.colore.r == cWelnofenViewModel.Instance.coloreIngombranti.r
                && lItemInfo.colore.g == cWelnofenViewModel.Instance.coloreIngombranti.g
                && lItemInfo.colore.b == cWelnofenViewModel.Instance.coloreIngombranti.b)
            {
                lTxtRifiuto.SetTextColor(Android.Graphics.Color.LightGray);
            }
            else
            {
                lTxtRifiuto.SetTextColor(Android.Graphics.Color.Black);
            }


            lTxtRifiuto.Text = lItemInfo.descrizione;

            // The comparison ignores case and surrounding spaces. For example, RIFIUTO "CARTA"
            // with description "Carta e cartone" shows "Carta e cartone\n(Carta)": the raw code is
            // lowercased and then its first letter is uppercased.
            if (items[position].RIFIUTO.ToLower().Trim() != lItemInfo.descrizione.ToLower().Trim())
            {
                string lRifiuto = items[position].RIFIUTO.ToLower();
                lRifiuto = lRifiuto[0].ToString().ToUpper() + lRifiuto.Substring(1);
                lTxtRifiuto.Text = lTxtRifiuto.Text + "\n(" + lRifiuto + ")";
            }

            // Only the part of icoName before its first "." is used as the drawable name, so
            // "vetro.png" resolves the drawable "vetro" in this package.
            var resourceId = context.Resources.GetIdentifier(lItemInfo.icoName.Substring(0, lItemInfo.icoName.IndexOf(".")), "drawable", context.PackageName);
            imgIcon.SetImageResource(resourceId);

            bkLayer.SetBackgroundColor(new Android.Graphics.Color(lItemInfo.colore.r, lItemInfo.colore.g, lItemInfo.colore.b));

            return view;
        }
    }
}
