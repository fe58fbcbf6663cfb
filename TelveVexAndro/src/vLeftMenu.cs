/*
 * Builds the side menu. The four title labels get the app's title font, and each of four buttons
 * asks the hosting MainActivity to switch section and then highlights its own panel. highlightItem
 * keeps exactly one panel darker by resetting all four to the base green before darkening the
 * chosen one.
 */
using Android.OS;
using Android.Runtime;
using Android.Views;
using AndroidX.Fragment.App;
using Android.Widget;
using BaseLib;
using static Android.Graphics.Paint;

namespace TelveVex.Andro
{
    public class vLeftMenu : Fragment
    {
        RelativeLayout _pnlRitiri;
        RelativeLayout _pnlInfo;
        RelativeLayout _pnlConfig;
        RelativeLayout _pnlCrediti;
        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.leftmenu, container, false);

            TextView textView4 = view.FindViewById<TextView>(Resource.Id.textView4);
            TextView textView6 = view.FindViewById<TextView>(Resource.Id.textView6);
            TextView textView2 = view.FindViewById<TextView>(Resource.Id.textView2);
            TextView textView1 = view.FindViewById<TextView>(Resource.Id.textView1);
 
            textView4.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            textView6.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            textView2.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
            textView1.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);

            // The panels are kept in fields so highlightItem can reach all four from any click
            // handler.
            _pnlRitiri = view.FindViewById<RelativeLayout>(Resource.Id.pnlRitiri);
            _pnlInfo = view.FindViewById<RelativeLayout>(Resource.Id.pnlInfo);
            _pnlConfig = view.FindViewById<RelativeLayout>(Resource.Id.pnlConfig);
            _pnlCrediti = view.FindViewById<RelativeLayout>(Resource.Id.pnlCrediti);


            Button btnRifiuti = view.FindViewById<Button>(Resource.Id.btnRifiuti);
            // The section indices sent are 0, 2, 3 and 4. The cast assumes the fragment is hosted
            // by MainActivity and throws InvalidCastException otherwise.
            btnRifiuti.Click += delegate
            {
                ((MainActivity)Activity).changeSection(0, false);
                highlightItem(_pnlRitiri);
            };

            Button btnInfo = view.FindViewById<Button>(Resource.Id.btnInfo);
            btnInfo.Click += delegate
            {
                ((MainActivity)Activity).changeSection(2, false);
                highlightItem(_pnlInfo);
            };

            Button btnConfig = view.FindViewById<Button>(Resource.Id.btnConfig);
            btnConfig.Click += delegate
            {
                ((MainActivity)Activity).changeSection(3, false);
                highlightItem(_pnlConfig);
            };

            Button btnCredits = view.FindViewById<Button>(Resource.Id.btnCredits);
            btnCredits.Click += delegate
            {
                ((MainActivity)Activity).changeSection(4, false);
                highlightItem(_pnlCrediti);
            };

            return view;
        }

        /// <summary>
        /// First resets every panel to the base color Rgb(0, 106, 78), so a panel highlighted
        /// earlier returns to normal, then gives the chosen panel the darker Rgb(0, 74, 54). For
        /// example, after tapping Info and then Config, only the Config panel is dark.
        /// </summary>
        private void highlightItem(RelativeLayout aPanel)
        {
            _pnlRitiri.SetBackgroundColor(Android.Graphics.Color.Rgb(0, 106, 78));
            _pnlInfo.SetBackgroundColor(Android.Graphics.Color.Rgb(0, 106, 78));
            _pnlConfig.SetBackgroundColor(Android.Graphics.Color.Rgb(0, 106, 78));
            _pnlCrediti.SetBackgroundColor(Android.Graphics.Color.Rgb(0, 106, 78));

            aPanel.SetBackgroundColor(Android.Graphics.Color.Rgb(0, 74, 54));
        }
    }
}
