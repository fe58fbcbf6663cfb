/*
 * Shows how to drop off one waste type: its colour, its icon, its description and the drop-off
 * text passed in by the caller. OnCreate reads three intent extras and shows the collection-centre
 * button only when asked. It wires that button to open vMappa, then hands the code and the text to
 * setData. setData looks up the waste type in the view model and fills the views.
 */
using System;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Graphics;
using Android.Graphics.Drawables;
using UtilityLib.Andro;
using BaseLib.ViewModel;

namespace TelveVex.Andro
{
	[Activity(Label = "Conferimento"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vConferimentoDett : BaseActivity
	{
		public vConferimentoDett() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_ConferimentoDett);

			String codRifiuto = this.Intent.GetStringExtra("rifiutoCode");
			// Only the exact string "1" enables the button. A missing extra gives null, which
			// counts as false.
			Boolean CentroDiRaccolta = (this.Intent.GetStringExtra("CentroDiRaccolta") == "1");
			String ModalitaConferimento = this.Intent.GetStringExtra("ModalitaConferimento");
			
			RelativeLayout pnlBtnCentroRaccolta = FindViewById<RelativeLayout>(Resource.Id.pnlBtnCentroRaccolta);
			Android.Widget.Button btnCentroRaccolta = FindViewById<Android.Widget.Button>(Resource.Id.btnCentroRaccolta);
			btnCentroRaccolta.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			if (CentroDiRaccolta)                                                                            //nel caso di un confrimento con mappa
			{
				pnlBtnCentroRaccolta.Visibility = ViewStates.Visible;
				btnCentroRaccolta.Visibility = ViewStates.Visible;
			}
			else
			{
				pnlBtnCentroRaccolta.Visibility = ViewStates.Gone;
				btnCentroRaccolta.Visibility = ViewStates.Gone;
			}
			btnCentroRaccolta.Click += (sender, e) =>
			{
				// String extras tell the map screen which title and map type to show, and that it
				// should display the user's position.
				Intent intent = new Intent(this, typeof(vMappa));
				intent.PutExtra("titoloMappa", "CENTRI DI RACCOLTA");
				intent.PutExtra("tipoMappa", "EcoCentro");
				intent.PutExtra("showUserLocation", "1");
				this.StartActivity(intent);
				// Sliding left on the way in mirrors the slide-right that OnBackPressed uses on
				// the way out.
				this.OverridePendingTransition(Resource.Animation.anim_slide_left_in, Resource.Animation.anim_slide_left_out);
			};

			setData(codRifiuto, ModalitaConferimento);
		}
		public void setData(String aCode, String aModalitaConferimento)
		{
			sRifiutoInfo lInfo = cWelnofenViewModel.Instance.getRifiutoInfo(aCode);
			
			RelativeLayout pnlColor = FindViewById<RelativeLayout>(Resource.Id.pnlColor);
			ImageView imgIcona = FindViewById<ImageView>(Resource.Id.imgConferimentoIcona);
			TextView lblDescrizioneRifiuto = FindViewById<TextView>(Resource.Id.lblConferimentoDescRif);
			TextView lblModConferimento = FindViewById<TextView>(Resource.Id.lblConferimentoModalita);

			lblDescrizioneRifiuto.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			lblModConferimento.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);

			// The cast requires the panel's background in the layout to be a shape drawable; any
			// other type throws InvalidCastException.
			GradientDrawable drawbl = (GradientDrawable)pnlColor.Background;
			drawbl.SetColor(Android.Graphics.Color.Rgb(lInfo.colore.r, lInfo.colore.g, lInfo.colore.b));
			// Resolves the drawable resource from the icon file name without its extension, so
			// "icon.png" becomes "icon". The name must contain a dot, and GetIdentifier returns 0
			// when no drawable matches.
			int resId = this.Resources.GetIdentifier(lInfo.icoName.Substring(0, lInfo.icoName.IndexOf(".")), "drawable", this.PackageName);
			imgIcona.SetImageResource(resId);
			lblDescrizioneRifiuto.Text = lInfo.descrizione;
			lblModConferimento.Text = aModalitaConferimento;
		}
		protected override void OnResume()
		{
			base.OnResume();
			cWelnofenViewModel.Instance.SendAnalyticScreen("CONFERIMENTO_DETTAGLIO");
		}
		public override void OnBackPressed()
		{
			this.Finish();
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}

}
