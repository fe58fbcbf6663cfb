/*
 * An activity that lists the user profiles returned by getUtenti(true). Tapping a row makes it the
 * selected profile in the view model and redraws the rows, so profiliAdapter recomputes the
 * highlight. Both the add button and each row's edit button go through openProfilo, which starts
 * vProfilo for a result. Any result other than Canceled reloads the list.
 */
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using BaseLib.Database;
using BaseLib.ViewModel;
using System.Collections.Generic;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
    [global::Android.App.Activity(Label = "Profili", ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    public class vProfili : BaseActivity
    {
        private List<cUtente> _lstUtentiItems;
        private global::Android.Widget.ListView _lstProfili;

        public vProfili() : base(cWelnofenViewModel.Instance)
        {

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            this.SupportActionBar.Hide();
            SetContentView(Resource.Layout.tabprofili);

            FindViewById<TextView>(Resource.Id.headertitle).SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);

            var btnAddUser = FindViewById<ImageButton>(Resource.Id.btnAddUser);
            btnAddUser.SetImageResource(Resource.Drawable.register);
            btnAddUser.Click += delegate
             {
                 // The add button opens an editor only when canAddUtente allows it. Id 0 is
                 // passed, and vProfilo treats any id of 0 or less as a new profile.
                 if (cWelnofenViewModel.Instance.canAddUtente())
                     openProfilo(0);
             };

            _lstProfili = FindViewById<global::Android.Widget.ListView>(Resource.Id.lstprofili);
            _lstProfili.ItemClick += delegate (object sender, global::Android.Widget.AdapterView.ItemClickEventArgs e)
            {
                // e.Position indexes _lstUtentiItems, which is the list given to the current
                // adapter.
                cWelnofenViewModel.Instance.ProfiloSelezionato = _lstUtentiItems[e.Position];
                // Redraws the visible rows without reloading data, so the new selection shows at
                // once.
                _lstProfili.InvalidateViews();
            };

            // This must run after _lstProfili is assigned, because refreshData sets its adapter.
            refreshData();
        }

        public override void OnBackPressed()
        {
            this.Finish();
            this.OverridePendingTransition(Resource.Animation.slideLeftEnter, Resource.Animation.slideLeftExit);
        }

        public void openProfilo(int aProfiloId)
        {
            var intent = new global::Android.Content.Intent(this, typeof(vProfilo));
            intent.PutExtra("profiloID", aProfiloId);
            // Request code 0 is not checked in OnActivityResult, so only the result code decides
            // whether to refresh.
            this.StartActivityForResult(intent, 0);
            this.OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);
        }

        protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // vProfilo's closeProfilo sets Result.Ok after a save or a delete. Back navigation
            // returns Canceled, which leaves the list as it is.
            if (resultCode != global::Android.App.Result.Canceled)
            {
                refreshData();
            }
        }

        private void refreshData()
        {
            // Each refresh loads a new list and a new adapter, and the ItemClick handler reads
            // from that list.
            _lstUtentiItems = cWelnofenViewModel.Instance.getUtenti(true);

            _lstProfili.Adapter = new profiliAdapter(this, _lstUtentiItems);
        }

        protected override void OnResume()
        {
            base.OnResume();
            cWelnofenViewModel.Instance.SendAnalyticScreen("PROFILI_LISTA");
        }
                
    }
}
