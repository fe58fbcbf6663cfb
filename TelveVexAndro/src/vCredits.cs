/*
 * Shows the credits screen. On view creation it inflates the credits layout, wires a button that
 * opens a fixed web address through a view intent, and fills a version label from the installed
 * package and the view model's db version. Each resume reports the screen to analytics.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using System;
using Xamarin.Essentials;
using Android.Content.PM;
using BaseLib.ViewModel;
using BaseLib;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
    // Credits
    public class vCredits : Fragment
    {
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.credits, container, false);

            TextView tvVersion = view.FindViewById<TextView>(Resource.Id.tvVersion);

            Button btnWebsite = view.FindViewById<Button>(Resource.Id.btnWebsite);
            // The handler is attached on each view creation, so a recreated view gets exactly one
            // handler.
            btnWebsite.Click += delegate
            {
                Intent intent = new Intent(Intent.ActionView, Android.Net.Uri.Parse("http://www.wasteservice.example"));
                StartActivity(intent);
            };

            // VersionName comes from the installed package. The db version is appended so both
            // appear on the same line.
            string versionName = Activity.PackageManager.GetPackageInfo(Activity.PackageName, 0).VersionName;
            tvVersion.Text = "Versione App " + versionName + " - Versione Db " + cWelnofenViewModel.Instance.getDbVersion();

            return view;
        }

        public override void OnResume()
        {
            base.OnResume();

            // This runs on every resume, not only the first, so returning to this screen reports
            // it again.
            cWelnofenViewModel.Instance.SendAnalyticScreen("CREDITI");
        }
    }
}
