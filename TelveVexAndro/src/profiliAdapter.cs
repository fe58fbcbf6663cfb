/*
 * Renders each cUtente as a profile row with its name, comune, zone or zones, and email. The row's
 * style depends on whether its id equals cWelnofenViewModel.Instance.ProfiloSelezionato.id. The
 * edit button keeps the profile id in its Tag and calls openProfilo on the hosting activity, so
 * the adapter must be built with a vProfili context. Rows are recycled, so every property that
 * differs between selected and unselected rows is set in both branches.
 */
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Widget;
using AndroidX.Fragment.App;
using BaseLib.Database;
using BaseLib.ViewModel;
using System.Collections.Generic;
using Xamarin.Essentials;

namespace TelveVex.Andro
{
    /// <summary>
    /// List adapter for the profile screen; each row shows one cUtente and highlights the one that
    /// matches the selected profile by id.
    /// </summary>
    public class profiliAdapter : BaseAdapter<string>
    {
        List<cUtente> items;
        FragmentActivity context;

        public profiliAdapter(FragmentActivity context, List<cUtente> items)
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
            get { return items[position].nomeProfilo; }
        }
        public override int Count
        {
            get { return items.Count; }
        }
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
        {

            Android.Views.View view = convertView;
            // The click handler is attached only when the row is first inflated, because a
            // recycled view keeps its handler. For that reason the id is read from Tag at click
            // time rather than captured here, so the handler always follows the profile the row
            // currently shows.
            if (view == null)
            {
                view = context.LayoutInflater.Inflate(Resource.Layout.rowprofilo, null);

                var lBtnEdit = view.FindViewById<ImageButton>(Resource.Id.btnModifica);
                // Keeping the button out of focus lets the ListView still deliver ItemClick for
                // the rest of the row. The button itself still receives its own clicks.
                lBtnEdit.Focusable = false;
                lBtnEdit.FocusableInTouchMode = false;
                lBtnEdit.Clickable = true;
                lBtnEdit.Click += delegate
                {
                    ((vProfili)context).openProfilo((int)lBtnEdit.Tag);
                };

            }

            var lproNome = view.FindViewById<TextView>(Resource.Id.proNome);
            var lselectedPro = view.FindViewById<TextView>(Resource.Id.selectedPro);
            var lNome = view.FindViewById<TextView>(Resource.Id.Nome);
            var lComune = view.FindViewById<TextView>(Resource.Id.Comune);
            var lZona = view.FindViewById<TextView>(Resource.Id.Zona);
            var lEmail = view.FindViewById<TextView>(Resource.Id.Email);
            var lImgBadge = view.FindViewById<ImageView>(Resource.Id.imgBadge);
            var lBtnModifica = view.FindViewById<ImageButton>(Resource.Id.btnModifica);
            var lleftline = view.FindViewById<LinearLayout>(Resource.Id.leftline);
            var lrightline = view.FindViewById<LinearLayout>(Resource.Id.rightline);

            lproNome.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
            lselectedPro.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
            lNome.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);
            lComune.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);
            lZona.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);
            lEmail.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);


            lproNome.Text = items[position].nomeProfilo;
            lNome.Text = items[position].nome;
            lComune.Text = items[position].comune;

            // An empty zona2 means a single zone. Otherwise the first entry of each subzone list
            // is appended. For example, zona "Centro" with a dictionary whose lists start with
            // "Nord" and "Sud" shows "Zone: Centro,Nord,Sud".
            if (items[position].zona2 == "")
            {
                lZona.Text = "Zona: " + items[position].zona;
            }
            else
            {
                lZona.Text = "Zone: " + items[position].zona;
                // Split subzones into list
                Dictionary<string, List<string>> lSubZonesDict = cWelnofenViewModel.Instance.CreateSubZoneDictionary(items[position].zona2);
                foreach (string lKey in lSubZonesDict.Keys)
                {
                    lZona.Text = lZona.Text + "," + lSubZonesDict[lKey][0];
                }
            }

            lEmail.Text = items[position].email;

            lBtnModifica.SetImageResource(context.Resources.GetIdentifier("rowprofiloedit", "drawable", context.PackageName));
            // The id is stored per binding, so a recycled row's button opens the profile it now
            // shows.
            lBtnModifica.Tag = items[position].id;

            lselectedPro.SetTextColor(Android.Graphics.Color.White);

            Android.Graphics.Color lHiGreen = Android.Graphics.Color.Rgb(111, 180, 68);
            Android.Graphics.Color lHiBlue = Android.Graphics.Color.Rgb(106, 194, 217);

            // Only the row whose id matches the view model's selected profile gets the
            // white-on-dark style. All others get the dark-on-light style below.
            if (cWelnofenViewModel.Instance.ProfiloSelezionato.id == items[position].id)
            {
                // These backgrounds are set in both branches because a recycled row may have been
                // the selected one before.
                var rowbkgnd1 = view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd1);
                var rowbkgnd2 = view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd2);
                var rowbkgnd3 = view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd3);
                rowbkgnd1.SetBackgroundColor(Android.Graphics.Color.White);
                rowbkgnd2.SetBackgroundColor(Android.Graphics.Color.White);
                rowbkgnd3.SetBackgroundColor(Android.Graphics.Color.White);

                ((GradientDrawable)lselectedPro.Background.Mutate()).SetColor(Android.Graphics.Color.Rgb(75, 75, 75));
                lselectedPro.Text = " PROFILO SELEZIONATO ";
                lImgBadge.SetImageResource(context.Resources.GetIdentifier("rowprofiloselected", "drawable", context.PackageName));
                lleftline.SetBackgroundColor(lHiGreen);
                lrightline.SetBackgroundColor(lHiGreen);
                lproNome.SetTextColor(Color.White);
                lNome.SetTextColor(Color.White);
                lComune.SetTextColor(Color.White);
                lZona.SetTextColor(Color.White);
                lEmail.SetTextColor(Color.White);
            }
            else
            {
                // Resetting to transparent undoes any white background left by an earlier binding
                // as the selected row.
                view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd1).SetBackgroundColor(Android.Graphics.Color.Transparent);
                view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd2).SetBackgroundColor(Android.Graphics.Color.Transparent);
                view.FindViewById<RelativeLayout>(Resource.Id.rowbkgnd3).SetBackgroundColor(Android.Graphics.Color.Transparent);
                ((GradientDrawable)lselectedPro.Background.Mutate()).SetColor(Android.Graphics.Color.Rgb(171, 171, 171));
                lselectedPro.Text = " SELEZIONA PROFILO ";
                lImgBadge.SetImageResource(context.Resources.GetIdentifier("rowprofiloleft", "drawable", context.PackageName));
                lleftline.SetBackgroundColor(lHiBlue);
                lrightline.SetBackgroundColor(Android.Graphics.Color.Rgb(218, 218, 218));
                lproNome.SetTextColor(Color.Black);
                lNome.SetTextColor(Color.Black);
                lComune.SetTextColor(Color.Black);
                lZona.SetTextColor(Color.Black);
                lEmail.SetTextColor(Color.Black);
            }

            return view;
        }
    }
}
