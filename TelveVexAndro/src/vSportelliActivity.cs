using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
	/// <summary>
	/// The offices list (vSportelli) on its own screen. It is opened from the map, so its rows do
	/// not open the map again.
	/// </summary>
	[Activity(Label = "Sportelli"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vSportelliActivity : BaseActivity
	{
		public vSportelliActivity() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_Sportelli);

			FindViewById<TextView>(Resource.Id.lblTitoloSportelli).SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);

			vSportelli lSportelli = new vSportelli();
			lSportelli.canOpenMap = false;

			SupportFragmentManager.BeginTransaction()
				.Replace(Resource.Id.pnlSportelli, lSportelli)
				.Commit();
		}
		public override void OnBackPressed()
		{
			this.Finish();
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}
}
