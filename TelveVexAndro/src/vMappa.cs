using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;
using UtilityLib.General;

namespace TelveVex.Andro
{
	/// <summary>
	/// Map of one kind of pin. Extras: "titoloMappa"; "tipoMappa" with the geolocation type and
	/// "showUserLocation" "1" for the device's position; or "coordLatitude" and "coordLongitude"
	/// (doubles) for the offices, centred on that point.
	/// </summary>
	[Activity(Label = "Mappa"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vMappa : BaseActivity
	{
		public vMappa() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_Mappa);

			String lTitolo = this.Intent.GetStringExtra("titoloMappa");
			String lTipo = this.Intent.GetStringExtra("tipoMappa");
			Boolean lShowUserLocation = (this.Intent.GetStringExtra("showUserLocation") == "1");

			TextView lblTitolo = FindViewById<TextView>(Resource.Id.lblTitoloMappa);
			lblTitolo.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, Android.Graphics.TypefaceStyle.Normal);
			lblTitolo.Text = lTitolo;

			List<cPinItem> lPins;
			PointD? lPosizione = null;
			if (lTipo != null)
			{
				lPins = cWelnofenViewModel.Instance.getPin(lTipo);
			}
			else
			{
				lTipo = "uffici";
				lPins = cWelnofenViewModel.Instance.getPinUffici();
				if (this.Intent.HasExtra("coordLatitude"))
					lPosizione = new PointD(this.Intent.GetDoubleExtra("coordLatitude", 0), this.Intent.GetDoubleExtra("coordLongitude", 0));
			}

			// A single group, always selected: the map shows only this kind of pin, with no filter
			List<cPinGroupItem> lGruppi = new List<cPinGroupItem>();
			lGruppi.Add(new cPinGroupItem { Title = lTitolo, Code = lTipo, Selected = true });

			vBaseMapSherlock lMappa = new vBaseMapSherlock(false, lShowUserLocation, ClickAnnotation, lPosizione, 15);
			lMappa.setZoomWithNearestPin = lShowUserLocation;
			lMappa.SetPins(lGruppi, lPins);

			SupportFragmentManager.BeginTransaction()
				.Replace(Resource.Id.pnlMappa, lMappa)
				.Commit();
		}

		/// <summary>
		/// A pin's info shows its opening hours when it has them.
		/// </summary>
		public void ClickAnnotation(object s, EventArgs ev)
		{
			cPinItem lPin = (cPinItem)s;

			if (!String.IsNullOrEmpty(lPin.LongDescription))
				cWelnofenViewModel.Instance.vmMessage.ShowMessage(lPin.Title, lPin.SubTitle + "\n\n" + lPin.LongDescription, null);
		}
		protected override void OnResume()
		{
			base.OnResume();
			cWelnofenViewModel.Instance.SendAnalyticScreen("MAPPA");
		}
		public override void OnBackPressed()
		{
			this.Finish();
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}
}
