/*
 * A fragment that lists collection modes (cModalita) loaded from
 * cWelnofenViewModel.getAllModalita. Tapping a row opens vConferimentoDett with the waste code, a
 * "1"/"0" collection-centre flag and one delivery-mode text. OnResume loads the data only when
 * _dataset is null, then shows either the list or an empty-state label.
 */
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using BaseLib.Database;
using BaseLib.ViewModel;
using System.Collections.Generic;
using UtilityLib.Andro;
using UtilityLib.ViewModel;

namespace TelveVex.Andro
{
    public class vConferimento : AndroidX.Fragment.App.Fragment
    {
        ListView tabConferimenti;
        List<cModalita> _dataset;
        private global::Android.Widget.TextView _lblNoModalita;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.tabConferimenti, container, false);
            _lblNoModalita = view.FindViewById<TextView>(Resource.Id.lblNoModalita);
            tabConferimenti = view.FindViewById<ListView>(Resource.Id.tabConferimento);

            // e.Position indexes _dataset, which is the same list given to the adapter in
            // OnResume, so row positions and items stay aligned.
            tabConferimenti.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
              {

                  var loMod = _dataset[e.Position];

                  Intent loDocument = new Intent(this.Activity, typeof(vConferimentoDett));
                  loDocument.PutExtra("rifiutoCode", loMod.RIFIUTO);
                  if (loMod.CENTRO_DI_RACCOLTA)
                  { loDocument.PutExtra("CentroDiRaccolta", "1"); }
                  else { loDocument.PutExtra("CentroDiRaccolta", "0"); }
                  // Only the first delivery mode is passed on. A record with none gets a fixed
                  // collection-centre sentence instead.
                  if (loMod.MODALITA_CONFERIMENTO.Count > 0)
                  {
                      loDocument.PutExtra("ModalitaConferimento", loMod.MODALITA_CONFERIMENTO[0]);
                  }
                  else
                  {
                      loDocument.PutExtra("ModalitaConferimento", "Conferimento al Centro di Raccolta.");
                  }
                  StartActivity(loDocument);
                  Activity.OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);

              };

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();
            cWelnofenViewModel.Instance.SendAnalyticScreen("CONFERIMENTO");

            // Once loaded, the dataset is reused on every later resume. Only a direct call to
            // reloadData with forceRefresh set can replace it.
            if (_dataset == null)
            {
                reloadData();
            }

            if (_dataset != null && _dataset.Count > 0)
            {
                _lblNoModalita.Visibility = ViewStates.Gone;
                tabConferimenti.Visibility = ViewStates.Visible;
                // A new adapter is built on each resume over the current dataset.
                tabConferimenti.Adapter = new conferimentoAdapter(this.Activity, _dataset);
            }
            else
            {
                _lblNoModalita.Visibility = ViewStates.Visible;
                tabConferimenti.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Fetches the dataset when it has not been loaded yet, or when the forceRefresh setting is
        /// true.
        /// </summary>
        public void reloadData()
        {
            // Returns without loading when the fragment is not attached to an activity, leaving
            // _dataset unchanged.
            if (Activity == null) return;

            var msg = "";
            if (_dataset == null || cWelnofenViewModel.Instance.vmSettings.GetSettingBool("forceRefresh"))
            {
                // The message returned through msg is discarded here.
                _dataset = cWelnofenViewModel.Instance.getAllModalita(out msg);
            }
        }


    }
}
