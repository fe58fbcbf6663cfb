using Android.App;
using Android.Content;
using Plugin.CurrentActivity;

namespace UtilityLib.Andro
{
    /// <summary>
    /// Hands calls and e-mails to the phone's own apps, started from the activity in front, which
    /// the application keeps in CrossCurrentActivity.
    /// </summary>
    public class oAppManager
    {
        static oAppManager instance;
        private oAppManager()
        {
        }

        public static oAppManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new oAppManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Opens the dialer with the number filled in; the person still has to press call.
        /// </summary>
        public void callNumber(string aNumber)
        {
            Intent intent = new Intent(Intent.ActionDial, Android.Net.Uri.Parse("tel:" + aNumber));
            CrossCurrentActivity.Current.Activity.StartActivity(intent);
        }

        /// <summary>
        /// Opens an e-mail app with address, subject and body filled in. With aChooser the person
        /// picks the app from a list.
        /// </summary>
        public void sendEmail(string aAddress, string aSubject, string aBody, bool aChooser)
        {
            Intent email = new Intent(Intent.ActionSend);
            email.PutExtra(Intent.ExtraEmail, new string[] { aAddress });
            email.PutExtra(Intent.ExtraSubject, aSubject);
            email.PutExtra(Intent.ExtraText, aBody);
            email.SetType("message/rfc822");

            Activity lActivity = CrossCurrentActivity.Current.Activity;
            if (aChooser)
                lActivity.StartActivity(Intent.CreateChooser(email, "Invia e-mail"));
            else
                lActivity.StartActivity(email);
        }
    }
}
