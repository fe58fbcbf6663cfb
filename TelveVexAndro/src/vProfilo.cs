/*
 * An activity for creating or editing one profile. It offers a comune spinner, a zone spinner
 * filled for the chosen comune, an optional subzone picked in vProfiloZone, and a profile name.
 * Save validates through checkProfiloUtente, then either opens vPrivacy or calls Registra
 * directly. Registra sends the registration asynchronously and on completion runs salvaProfilo,
 * which persists the profile and closes the screen. The choices are kept in the _selected* fields,
 * updated by selectComune, selectZona and the activity results, rather than read back from the
 * spinners.
 */
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using BaseLib.Database;
using BaseLib.ViewModel;
using System.Collections.Generic;
using UtilityLib.Andro;
using UtilityLib.General;
using UtilityLib.ViewModel;

namespace TelveVex.Andro
{
    [global::Android.App.Activity(Label = "Profilo", WindowSoftInputMode = SoftInput.StateHidden, ScreenOrientation = ScreenOrientation.Portrait, Exported = true)]
    public class vProfilo : BaseActivity
    {
        /// <summary>
        /// These are parallel lists: _lstZone holds display items built from _lstZoneDb in the same
        /// order. It stays null until selectComune loads zones for a real comune.
        /// </summary>
        private List<cListPanelItem> _lstComuni;
        private List<cZona> _lstZoneDb;
        private List<cListPanelItem> _lstZone;

        private Spinner _edtComune;
        private Spinner _edtZona;
        private RelativeLayout _pnlZona2;
        private EditText _edtNomeProfilo;

        private bool _privacy;
        private bool _marketing;
        /// <summary>
        /// This is set when vPrivacy returns with savePrivacy "1". The next OnResume consumes it to
        /// run Registra and then clears it.
        /// </summary>
        private bool _registraProfilo;

        private cUtente _profilo;
        /// <summary>
        /// Values above 0 mean an existing profile is being edited. Only an intent without the
        /// profiloID extra leaves this at -1, which closeProfilo and OnBackPressed test for.
        /// </summary>
        private int _profiloID = -1;
        private string _selectedComune = "";
        private string _selectedZona = "";
        private string _selectedZona2 = "";
        /// <summary>
        /// This holds the selected zone's subZoneString, passed to vProfiloZone as "subzoneDef".
        /// </summary>
        private string _selectedZona2Def = "";

        public vProfilo() : base(cWelnofenViewModel.Instance) { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SupportActionBar.Hide();
            SetContentView(Resource.Layout.tabprofilo);

            _edtNomeProfilo = FindViewById<EditText>(Resource.Id.edtNomeProfilo);
            _edtComune = FindViewById<Spinner>(Resource.Id.edtComune);
            _edtZona = FindViewById<Spinner>(Resource.Id.edtZona);
            _pnlZona2 = FindViewById<RelativeLayout>(Resource.Id.pnlZona2);

            Button btnSave = FindViewById<Button>(Resource.Id.btnSave);
            Button btnCancel = FindViewById<Button>(Resource.Id.btnCancel);
            Button btnAltreZone = FindViewById<Button>(Resource.Id.btnPrivacy);

            btnCancel.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
            btnSave.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
            btnAltreZone.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);

            ((GradientDrawable)FindViewById<RelativeLayout>(Resource.Id.pnlContentWhite).Background).SetColor(Color.White);

            // Every comune name becomes a spinner item. The placeholder "-Seleziona-" is
            // recognised later in selectComune.
            IList<string> comuni = cWelnofenViewModel.Instance.GetComuniList();

            _lstComuni = new List<cListPanelItem>();
            if (comuni.Count > 0)
            {
                foreach (var item in comuni)
                {
                    _lstComuni.Add(new cListPanelItem { DESCR = item });
                }
            }
            _edtComune.Adapter = new cListPanelAdapter(this, _lstComuni);

            // Save button
            btnSave.Click += delegate
            {
                // -1 tells the view model this is a new profile. Editing passes the real id.
                var fID = -1;
                if (_profiloID > 0) fID = _profiloID;
                string fAfferenza = "domestiche";
                // If the subzone panel is showing but no subzone was picked, "-1" is sent as the
                // subzone value. salvaProfilo repeats this step.
                if (_pnlZona2.Visibility != ViewStates.Gone && _selectedZona2 == "")
                    _selectedZona2 = "-1";

                // chiamaWelnofen is handed to checkProfiloUtente as a callback. Privacy and
                // registration go ahead only when the check returns true.
                if (cWelnofenViewModel.Instance.checkProfiloUtente(
                    fID, "", _selectedComune, _selectedZona, _selectedZona2, "", fAfferenza,
                    _edtNomeProfilo.Text, () => { chiamaWelnofen(); }, false
                    ))
                {
                    // Until privacy has been accepted, vPrivacy is opened with request code 1. Its
                    // answer arrives in OnActivityResult and is acted on in OnResume.
                    if (!_privacy)
                        StartActivityForResult(new Intent(this, typeof(vPrivacy)), 1);
                    else
                        Registra(_privacy, _marketing);
                }

            };

            // Elimina button
            btnCancel.Click += delegate
            {
                showEliminaMessage();
            };

            btnAltreZone.Click += delegate
            {
                Intent loPage = new Intent(this, typeof(vProfiloZone));
                loPage.PutExtra("selectedSubzone", _selectedZona2);
                loPage.PutExtra("subzoneDef", _selectedZona2Def);
                // Request code 0 is used here, but OnActivityResult tells the two child screens
                // apart by their extras, not by request code.
                StartActivityForResult(loPage, 0);
                OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);
            };

            // Load profile
            _profilo = null;
            // An existing profile is loaded only for ids above 0. Any other value goes to the
            // new-profile branch.
            _profiloID = Intent.GetIntExtra("profiloID", -1);

            if (_profiloID > 0)
            {
                _profilo = cWelnofenViewModel.Instance.getUtente(_profiloID);

                if (_profilo != null)
                {
                    // Popola controlli
                    _edtNomeProfilo.Text = _profilo.nomeProfilo;
                    _privacy = _profilo.privacy == 1;
                    _marketing = _profilo.marketing == 1;
                    // The spinner and the selection fields are set directly here, because the
                    // ItemSelected handlers are attached only at the end of OnCreate. When they
                    // fire later with the same values, the change checks in selectComune and
                    // selectZona make those calls no-ops.
                    for (int i = 0; i < _lstComuni.Count; i++)
                    {
                        if (_profilo.comune == _lstComuni[i].DESCR)
                        {
                            _edtComune.SetSelection(i);
                            selectComune(_lstComuni[i].DESCR);
                            break;
                        }
                    }
                    // _lstZone is still null here if the stored comune matched no entry (or is the
                    // placeholder); then no zone is selected.
                    for (int i = 0; _lstZone != null && i < _lstZone.Count; i++)
                    {
                        if (_profilo.zona == _lstZone[i].DESCR)
                        {
                            _edtZona.SetSelection(i);
                            selectZona(_lstZone[i].DESCR);
                            break;
                        }
                    }
                    // Subzona
                    if (_profilo.zona2 != "")
                    {
                        _pnlZona2.Visibility = ViewStates.Visible;
                        _selectedZona2 = _profilo.zona2;
                    }
                }
            }
            else
            {
                // Nuovo
                float lWidth = 300 * this.Resources.DisplayMetrics.Density;
                float lHeight = 50 * this.Resources.DisplayMetrics.Density;
                var layoutParams = new RelativeLayout.LayoutParams((int)lWidth, (int)lHeight);
                layoutParams.AddRule(LayoutRules.CenterInParent);
                btnSave.LayoutParameters = layoutParams;
                _pnlZona2.Visibility = ViewStates.Gone;
                btnCancel.Visibility = ViewStates.Gone;
                clearControlli();
            }
            // e.Position indexes _lstComuni, the list given to the comune adapter.
            _edtComune.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
            {
                selectComune(_lstComuni[e.Position].DESCR);
            };
            _edtZona.ItemSelected += delegate (object sender, AdapterView.ItemSelectedEventArgs e)
            {
                // e.Position indexes _lstZone, the list given to the current zone adapter.
                // selectZona also relies on _lstZoneDb being loaded for the same comune.
                selectZona(_lstZone[e.Position].DESCR);
            };

        }


        /// <summary>
        /// Stores the flags first so salvaProfilo reads them. It then sends the registration with
        /// the current selections, and salvaProfilo runs as the completion callback.
        /// </summary>
        public void Registra(bool aPrivacy, bool aMarketing)
        {
            _privacy = aPrivacy;
            _marketing = aMarketing;
            cWelnofenViewModel.Instance.inviaRegistrazioneUtenteAsync("", _selectedComune, _selectedZona, _selectedZona2, "",
                "domestiche", _edtNomeProfilo.Text, _privacy, _marketing
                , () => { salvaProfilo(); });
        }

        /// <summary>
        /// Persists the profile with the same field rules as the Save check. The analytics event
        /// and closing the screen happen only when salvaProfiloUtente returns true.
        /// </summary>
        public void salvaProfilo()
        {
            var fID = -1;
            if (_profiloID > 0) fID = _profiloID;
            if (_pnlZona2.Visibility != ViewStates.Gone && _selectedZona2 == "")
                _selectedZona2 = "-1";

            string fAfferenza = "domestiche";

            if (cWelnofenViewModel.Instance.salvaProfiloUtente(fID, "", _selectedComune, _selectedZona, _selectedZona2, "", fAfferenza,
                _edtNomeProfilo.Text, _privacy, _marketing))
            {
                cWelnofenViewModel.Instance.SendAnalyticEvent("PROFILO_EDIT", "SALVATAGGIO", "OK", 0);
                closeProfilo();
            }
        }

        public void chiamaWelnofen()
        {
            oAppManager.Instance.callNumber(cWelnofenViewModel.Instance.telRifiuti);
        }

        private void selectComune(string aComune)
        {

            // Runs when the comune changes, or when zones have never been loaded. Either case
            // clears the zone and subzone choices. For the "-Seleziona-" placeholder no zones are
            // fetched, and the zone spinner keeps its previous adapter.
            if (_selectedComune != aComune || _lstZone == null)
            {
                _selectedZona = "";
                _selectedZona2 = "";
                _selectedComune = aComune;
                if (_selectedComune != "-Seleziona-")
                {

                    _lstZoneDb = cWelnofenViewModel.Instance.getZone(_selectedComune);
                    // The same _lstZone instance is refilled in place, while a new adapter is
                    // attached each time.
                    if (_lstZone == null)
                        _lstZone = new List<cListPanelItem>();
                    else _lstZone.Clear();

                    if (_lstZoneDb.Count > 0)
                    {
                        foreach (var item in _lstZoneDb)
                        {
                            _lstZone.Add(new cListPanelItem { DESCR = item.ZONA });
                        }
                    }

                    _edtZona.Adapter = new cListPanelAdapter(this, _lstZone);

                }
            }
        }

        private void selectZona(string aZona)
        {
            // Choosing the same zone again does nothing. A new zone clears any subzone, which must
            // then be picked again.
            if (_selectedZona != aZona)
            {
                _selectedZona2 = "";

                _selectedZona = aZona;

                // bFound is true only when the matching zone has at least one subzone. A zone with
                // no subzones, or a name not found in _lstZoneDb, hides the panel.
                bool bFound = false;
                foreach (var zona in _lstZoneDb)
                {
                    if (zona.ZONA == _selectedZona)
                    {
                        // Set subzona selection
                        if (zona.subZone != null && zona.subZone.Count > 0)
                        {
                            _selectedZona2Def = zona.subZoneString;
                            _pnlZona2.Visibility = ViewStates.Visible;
                            bFound = true;
                        }
                        break;
                    }
                }

                if (!bFound)
                {
                    _pnlZona2.Visibility = ViewStates.Gone;
                }

            }
        }

        private void clearControlli()
        {
            _edtNomeProfilo.Text = "";
            _edtComune.SetSelection(-1);
            _edtZona.SetSelection(-1);
        }

        private void showEliminaMessage()
        {
            // Deletion is confirmed first. On Ok the profile is deleted by _profiloID, and the
            // screen closes only if eliminaProfiloUtente returns true. Annulla just dismisses the
            // dialog.
            global::Android.App.AlertDialog.Builder builder = new global::Android.App.AlertDialog.Builder(this);
            builder.SetTitle("Cancellazione Profilo");
            builder.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            builder.SetMessage("Eliminare il profilo selezionato?");

            builder.SetPositiveButton("Ok", delegate (object sender, DialogClickEventArgs e)
            {
                if (cWelnofenViewModel.Instance.eliminaProfiloUtente(_profiloID))
                {
                    closeProfilo();
                }
            });

            builder.SetNegativeButton("Annulla", delegate (object sender, DialogClickEventArgs e)
            {
            });

            builder.Show();
        }

        protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A result carrying selectedSubZone comes from vProfiloZone. Any other non-cancelled
            // result is read as a vPrivacy answer.
            if (resultCode != global::Android.App.Result.Canceled)
            {
                if (data.HasExtra("selectedSubZone"))
                {
                    _selectedZona2 = data.GetStringExtra("selectedSubZone");
                }
                else
                {
                    string savePrivacy = data.GetStringExtra("savePrivacy");
                    if (savePrivacy == "1")
                    {
                        // Return from Privacy and Marketing acceptances
                        string privacy = data.GetStringExtra("checkPrivacy");
                        string marketing = data.GetStringExtra("checkMarketing");
                        _privacy = privacy == "1";
                        _marketing = marketing == "1";
                        // Registration is not started here. OnResume runs after this callback and
                        // calls Registra with the stored flags.
                        _registraProfilo = true;
                    }
                }
            }
        }

        public void closeProfilo()
        {
            // Result.Ok is what makes vProfili reload its list.
            Intent returnIntent = new Intent(this, typeof(MainActivity));
            SetResult(global::Android.App.Result.Ok, returnIntent);
            this.Finish();


            // Se il profilo era nuovo non uscire con lo slide
            if (_profiloID != -1)
                OverridePendingTransition(Resource.Animation.slideLeftEnter, Resource.Animation.slideLeftExit);
        }

        protected override void OnResume()
        {
            base.OnResume();
            cWelnofenViewModel.Instance.SendAnalyticScreen("PROFILO_EDIT");

            // The view model's pending profile message is shown once and then cleared, so the next
            // resume does not show it again.
            if (cWelnofenViewModel.Instance.messaggioProfilo != "")
            {
                cWelnofenViewModel.Instance.vmMessage.ShowMessage("Comune non gestito", cWelnofenViewModel.Instance.messaggioProfilo, null);
                cWelnofenViewModel.Instance.messaggioProfilo = "";
            }

            // The finally block clears the flag even if Registra throws, so a registration never
            // repeats on a later resume.
            try
            {
                if (_registraProfilo)
                {
                    Registra(_privacy, _marketing);
                }
            }
            finally
            {
                _registraProfilo = false;
            }

        }

        public override void OnBackPressed()
        {
            // With _profiloID at -1 the back press is ignored, so the screen can only be left
            // through its own buttons.
            if (_profiloID != -1)
            {
                this.Finish();
                this.OverridePendingTransition(Resource.Animation.slideLeftEnter, Resource.Animation.slideLeftExit);

            }
        }

    }
}
