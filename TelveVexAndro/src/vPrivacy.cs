/*
 * Shows the privacy policy and marketing texts from the shared view model in two web views, each
 * with a consent checkbox, and sends the choices back to the calling screen as string extras. The
 * on-screen back button stays blocked until the privacy box is ticked. It then reports savePrivacy
 * "1", with the two flags set to "1" or "0". The hardware back key reports all three values as
 * "0". Both paths return Result.Ok, so the caller must use savePrivacy to tell them apart.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;
using UtilityLib.General;

namespace TelveVex.Andro
{
    [Activity(Label = "Privacy",
              ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Exported = true)]
    public class vPrivacy : BaseActivity
    {
        WebView _wvPrivacy, _wvMarketing;
        CheckBox _chkPrivacy, _chkMarketing;
        /// <summary>
        /// Hands the shared view model instance to the base activity.
        /// </summary>
        public vPrivacy() : base(cWelnofenViewModel.Instance)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            SupportActionBar.Hide();

            SetContentView(Resource.Layout.layout_privacy);

            _wvPrivacy = FindViewById<WebView>(Resource.Id.wvPrivacyLayout);
            _wvMarketing = FindViewById<WebView>(Resource.Id.wvMarketingLayout);
            _chkPrivacy = FindViewById<CheckBox>(Resource.Id.chkPrivacy);
            _chkMarketing = FindViewById<CheckBox>(Resource.Id.chkMarketing);

            // Both texts come from the shared view model and are loaded as HTML declared as UTF-8.
            _wvPrivacy.LoadData(cWelnofenViewModel.Instance.getHtmlPolicy(), "text/html; charset=UTF-8", null);
            _wvMarketing.LoadData(cWelnofenViewModel.Instance.getHtmlMarketing(), "text/html; charset=UTF-8", null);


            var btnIndietro = FindViewById<Button>(Resource.Id.btnIndietro);
            btnIndietro.Click += (sender, e) =>
            {
                // Privacy consent is required: the user gets a message, and the activity stays
                // open without setting a result.
                if (!_chkPrivacy.Checked)
                {
                    cWelnofenViewModel.Instance.vmMessage.ShowMessage("Policy",
                        "Attenzione: per continuare è necessario autorizzare il primo trattamento dei dati.", null);
                    return;
                }
                var intent = new Intent(this, typeof(vProfilo));

                string checkPrivacy="0";
                // This is always true here because of the check above, so checkPrivacy always ends
                // up as "1".
                if (_chkPrivacy.Checked)
                    checkPrivacy = "1";
                string checkMarketing = "0";
                if (_chkMarketing.Checked)
                    checkMarketing = "1";
                intent.PutExtra("savePrivacy", "1");
                intent.PutExtra("checkPrivacy", checkPrivacy);
                intent.PutExtra("checkMarketing", checkMarketing);

                this.SetResult(Result.Ok, intent);
                Finish();
                // Called after Finish to set the transition animations used while this screen
                // closes.
                OverridePendingTransition(Resource.Animation.slide_from_right, Resource.Animation.slide_to_left);
            };
        }

        public override void OnBackPressed()
        {
            // Declines everything without reading the checkboxes, even when they are ticked.
            var intent = new Intent(this, typeof(vProfilo));
            intent.PutExtra("savePrivacy", "0");
            intent.PutExtra("checkPrivacy", "0");
            intent.PutExtra("checkMarketing", "0");
            this.SetResult(Result.Ok, intent);
            Finish();
            OverridePendingTransition(Resource.Animation.slide_from_right, Resource.Animation.slide_to_left);
        }
    }
}
