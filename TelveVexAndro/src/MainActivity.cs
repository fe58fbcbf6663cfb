/*
 * This is the main screen. The header buttons and a side menu fragment sit above a panel that
 * holds one section fragment at a time. OnCreate first installs the Android implementations into
 * the shared view model. It then wires the header buttons and places vLeftMenu in the menu panel.
 * Finally it either sends a new user to profile creation or shows section 0. changeSection swaps
 * the section fragment and remembers which one is shown. OnActivityResult rebuilds section 0 when
 * a profile screen reports a change.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
    /// <summary>
    /// Main screen: header with the navigation buttons, the side menu (vLeftMenu) and one content
    /// section at a time (0 vRifiuti, 1 vNews, 2 vInfo, 3 vConfig, 4 vCredits).
    /// </summary>
    [Activity(Label = "TelveVex"
        , ScreenOrientation = ScreenOrientation.Portrait
        , Exported = true)]
    public class MainActivity : BaseActivity
    {
        private const string _googleAnalyticsId = "UA-00000000-1";

        /// <summary>
        /// The two request codes tell apart, in OnActivityResult, a return from the single-profile
        /// screen and one from the profiles list.
        /// </summary>
        private const int _richiestaProfilo = 1;
        private const int _richiestaProfili = 2;

        private FrameLayout _pnlMenu;
        private Button _btnMenu;
        private Button _btnProfili;
        private Button _btnNews;

        /// <summary>
        /// -1 matches no section index, so the first changeSection call always places a fragment.
        /// </summary>
        private int _sezioneCorrente = -1;

        public MainActivity() : base(cWelnofenViewModel.Instance)
        { }

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // The view model's environment must be in place before any screen reads it
            initAmbiente();

            // The header buttons in the layout take the place of the action bar.
            SupportActionBar.Hide();
            SetContentView(Resource.Layout.main);

            _pnlMenu = FindViewById<FrameLayout>(Resource.Id.pnlMenu);
            _btnMenu = FindViewById<Button>(Resource.Id.btnMenu);
            _btnProfili = FindViewById<Button>(Resource.Id.btnProfili);
            _btnNews = FindViewById<Button>(Resource.Id.btnNews);

            _btnMenu.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            _btnProfili.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            _btnNews.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);

            _btnMenu.Click += delegate
            {
                if (_pnlMenu.Visibility == ViewStates.Visible)
                    _pnlMenu.Visibility = ViewStates.Gone;
                else
                    _pnlMenu.Visibility = ViewStates.Visible;
            };

            _btnProfili.Click += delegate
            {
                _pnlMenu.Visibility = ViewStates.Gone;
                // The result comes back under _richiestaProfili, whatever result code vProfili
                // sets.
                StartActivityForResult(new Intent(this, typeof(vProfili)), _richiestaProfili);
                OverridePendingTransition(Resource.Animation.slideRightEnter, Resource.Animation.slideRightExit);
            };

            _btnNews.Click += delegate
            {
                // With false, tapping News while News is shown leaves the fragment as it is and
                // only closes the menu.
                changeSection(1, false);
            };

            // The menu fragment is placed once; the menu button only toggles the visibility of its
            // panel.
            SupportFragmentManager.BeginTransaction()
                .Replace(Resource.Id.pnlMenu, new vLeftMenu())
                .Commit();

            // Without a profile the sections have no data: the new-profile screen comes first and
            // its Ok result brings up the waste section
            if (cWelnofenViewModel.Instance.ProfiloSelezionato == null)
            {
                // Only an Ok result for _richiestaProfilo shows section 0, so until then the
                // section panel stays empty.
                StartActivityForResult(new Intent(this, typeof(vProfilo)), _richiestaProfilo);
            }
            else
            {
                changeSection(0, true);
            }
        }

        private void initAmbiente()
        {
            cWelnofenViewModel.Instance.vmSettings = new androSettings(this);
            cWelnofenViewModel.Instance.Info = new androAppInfo(this);
            cWelnofenViewModel.Instance.vmAnalytics = new androAnalytics(this, _googleAnalyticsId);
            // AlarmReceiver is given as the alarm target, so reminders scheduled through
            // vmLocalNotification are shown by it.
            cWelnofenViewModel.Instance.vmLocalNotification = new androLocalNotification(this, typeof(AlarmReceiver));

            oAppWelnofenAppManager.Instance.initFonts(this);
        }

        /// <summary>
        /// Shows the section aSezione; with aRicarica false a section already shown is kept as it
        /// is. The side menu closes in any case.
        /// </summary>
        public void changeSection(int aSezione, bool aRicarica)
        {
            // For example, changeSection(1, false) while section 1 is shown skips the swap, while
            // changeSection(1, true) rebuilds it.
            if (aSezione != _sezioneCorrente || aRicarica)
            {
                AndroidX.Fragment.App.Fragment lSezione = null;
                switch (aSezione)
                {
                    case 0:
                        lSezione = vRifiuti.NewInstance();
                        break;
                    case 1:
                        lSezione = new vNews();
                        break;
                    case 2:
                        lSezione = new vInfo();
                        break;
                    case 3:
                        lSezione = new vConfig();
                        break;
                    case 4:
                        lSezione = new vCredits();
                        break;
                }

                // An index outside 0 to 4 leaves lSezione null: nothing is replaced and
                // _sezioneCorrente keeps its value.
                if (lSezione != null)
                {
                    SupportFragmentManager.BeginTransaction()
                        .Replace(Resource.Id.pnlSezione, lSezione)
                        .Commit();
                    // Updated only after a real swap, so the comparison above always reflects what
                    // is on screen.
                    _sezioneCorrente = aSezione;
                }
            }

            _pnlMenu.Visibility = ViewStates.Gone;
        }

        public void showNavigationButtons()
        {
            // Only makes the buttons visible; this class never hides them itself.
            _btnMenu.Visibility = ViewStates.Visible;
            _btnProfili.Visibility = ViewStates.Visible;
            _btnNews.Visibility = ViewStates.Visible;
        }

        public void openPannelloGiornoDopo()
        {
            // Started without a request code, so closing vProssimoRitiro does not reach
            // OnActivityResult or rebuild the section.
            StartActivity(new Intent(this, typeof(vProssimoRitiro)));
            OverridePendingTransition(Resource.Animation.slide_up_show, Resource.Animation.no_slide_out);
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // A saved profile, or a change made in the profiles list (refreshAllData sets
            // "reloadTab"), brings back the waste section built on the new data
            if ((requestCode == _richiestaProfilo && resultCode == Result.Ok)
                || (requestCode == _richiestaProfili && cWelnofenViewModel.Instance.vmSettings.GetSettingBool("reloadTab")))
            {
                changeSection(0, true);
            }
        }
    }
}
