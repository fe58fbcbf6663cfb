/*
 * Shows where one product goes. The product is picked by index from the view model's lstRifiuti
 * list and drawn in either a one-location or a two-location layout. setRifiutoData first resets
 * the message fields and hides all buttons and layouts, then fills the layout chosen by whether a
 * second location name is present. Each location gets a colour from its waste type, an icon, a
 * label, and a button that appears only when the view model has drop-off text for it. The button
 * handlers read the message fields at click time, so they show whatever setRifiutoData stored.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Graphics.Drawables;
using Android.Graphics;
using UtilityLib.Andro;
using BaseLib.ViewModel;
using BaseLib.Database;
using System.Collections.Generic;

namespace TelveVex.Andro
{
	[Activity(Label = "Dettaglio Rifiuto"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vRifiuto : BaseActivity
	{
		/// <summary>
		/// Position of the shown product in lstRifiuti.
		/// </summary>
		int _index = 0;
		String _msgTitoloConferimento1;
		String _msgTitoloConferimento2;
		String _msgConferimento1;
		String _msgConferimento2;

		public vRifiuto() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_Rifiuto);

			// Without the extra, the first product is shown. The index must be within lstRifiuti,
			// or the list access throws.
			_index = this.Intent.GetIntExtra("productSelectedIdx", 0);
			setRifiutoData(cWelnofenViewModel.Instance.lstRifiuti[_index]);
		}

		void setRifiutoData(cProducts rifiuto)
		{
			TextView lblRifiutoNomeLoc1 = FindViewById<TextView>(Resource.Id.lblRifiutoNomeLoc1);
			TextView lblRifiutoNome = FindViewById<TextView>(Resource.Id.lblRifiutoNome);
			RelativeLayout layoutLoc1color = FindViewById<RelativeLayout>(Resource.Id.layoutLoc1color);
			LinearLayout layoutLoc1 = FindViewById<LinearLayout>(Resource.Id.layoutLoc1);
			LinearLayout layoutLoc2 = FindViewById<LinearLayout>(Resource.Id.layoutLoc2);
			RelativeLayout layoutLoc2color = FindViewById<RelativeLayout>(Resource.Id.layoutLoc2color);
			ImageView imgLoc1 = FindViewById<ImageView>(Resource.Id.imgLoc1);
			TextView lblRifiutoNomeLoc2 = FindViewById<TextView>(Resource.Id.lblRifiutoNomeLoc2);
			RelativeLayout layoutLoc2McRis = FindViewById<RelativeLayout>(Resource.Id.layoutLoc2McRis);
			ImageView imgLoc2 = FindViewById<ImageView>(Resource.Id.imgLoc2);
			TextView lblRifiutoNomeLoc1a = FindViewById<TextView>(Resource.Id.lblRifiutoNomeLoc1a);
			RelativeLayout layoutLoc1Single = FindViewById<RelativeLayout>(Resource.Id.layoutLoc1Single);
			ImageView imgLoc1Single = FindViewById<ImageView>(Resource.Id.imgLoc1Single);
			TextView lblRifiutoNomeLoc1Single = FindViewById<TextView>(Resource.Id.lblRifiutoNomeLoc1Single);
			Button btnStampaModalitaRaccolta1 = FindViewById<Button>(Resource.Id.btnStampaModalitaRaccolta1);
			Button btnStampaModalitaRaccolta2 = FindViewById<Button>(Resource.Id.btnStampaModalitaRaccolta2);
			Button btnStampaModalitaRaccolta3 = FindViewById<Button>(Resource.Id.btnStampaModalitaRaccolta3);

			lblRifiutoNomeLoc1.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			lblRifiutoNome.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			btnStampaModalitaRaccolta1.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			btnStampaModalitaRaccolta2.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			btnStampaModalitaRaccolta3.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			// Buttons 1 and 2 both show the first location's text: button 1 belongs to the
			// one-location layout and button 2 to the two-location one. Button 3 shows the second
			// location's text.
			btnStampaModalitaRaccolta1.Click += (sender, e) =>
			{
				cWelnofenViewModel.Instance.vmMessage.ShowMessage(_msgTitoloConferimento1, _msgConferimento1);
			};
			btnStampaModalitaRaccolta2.Click += (sender, e) =>
			{
				cWelnofenViewModel.Instance.vmMessage.ShowMessage(_msgTitoloConferimento1, _msgConferimento1);
			};
			btnStampaModalitaRaccolta3.Click += (sender, e) =>
			{
				cWelnofenViewModel.Instance.vmMessage.ShowMessage(_msgTitoloConferimento2, _msgConferimento2);
			};

			GradientDrawable drawableLoc1 = (GradientDrawable)layoutLoc1color.Background;
			// This panel's background is set to white in both cases.
			drawableLoc1.SetColor(Color.White);

			lblRifiutoNome.Text = rifiuto.title.ToUpper();

			String error = "";

			//nascondo il messaggio di stampa modalità perchè possono essere nelle var locali 2 modalita e se imposto 2volte in var globali del messaggio le sovrscrive anzichè accomunarle
			_msgConferimento1 = "";
			_msgConferimento2 = "";
			_msgTitoloConferimento1 = "";
			_msgTitoloConferimento2 = "";
			btnStampaModalitaRaccolta1.Visibility = ViewStates.Gone;
			btnStampaModalitaRaccolta2.Visibility = ViewStates.Gone;
			btnStampaModalitaRaccolta3.Visibility = ViewStates.Gone;
			layoutLoc1.Visibility = ViewStates.Gone;
			layoutLoc2.Visibility = ViewStates.Gone;

			// Only an empty string selects the single layout; a null loc2_name leads to the
			// two-location branch.
			if (rifiuto.loc2_name == "")
			{
				// The location name is the key for both getRifiutoInfo and getModalita.
				sRifiutoInfo infoLoc1 = cWelnofenViewModel.Instance.getRifiutoInfo(rifiuto.loc1_name);

				GradientDrawable drawblLoc1SingleIn = (GradientDrawable)layoutLoc1Single.Background;

				// A null description marks an unknown waste type: the panel turns gray and no
				// drop-off button or text is set.
				if (infoLoc1.descrizione == null)
				{
					drawblLoc1SingleIn.SetColor(Color.Gray);

				}
				else
				{
					drawblLoc1SingleIn.SetColor(Color.Rgb(infoLoc1.colore.r, infoLoc1.colore.g, infoLoc1.colore.b));
					// A null or empty list leaves the button hidden and the message empty.
					List<String> lstModConferimento1 = cWelnofenViewModel.Instance.getModalita(rifiuto.loc1_name, out error);
					if (lstModConferimento1 != null)
					{
						if (lstModConferimento1.Count > 0)
						{
							btnStampaModalitaRaccolta1.Visibility = ViewStates.Visible;
							_msgConferimento1 = lstModConferimento1[0];
							// The subtitle is put directly before the drop-off text with no
							// separator, so "A" and "B" give "AB".
							if (rifiuto.subtitle != "")
							{
								_msgConferimento1 = rifiuto.subtitle + _msgConferimento1;
							}
							_msgTitoloConferimento1 = infoLoc1.descrizione;
						}
					}
				}
				lblRifiutoNomeLoc1Single.Text = rifiuto.location1_text;
				// The icon name is loc1_image up to its first dot. It must contain a dot, and
				// GetIdentifier gives 0 if no drawable has that name.
				int resIdLoc1Single = this.Resources.GetIdentifier(rifiuto.loc1_image.Substring(0, rifiuto.loc1_image.IndexOf(".")), "drawable", this.PackageName);
				imgLoc1Single.SetImageResource(resIdLoc1Single);
				layoutLoc1.Visibility = ViewStates.Visible;
			}
			else
			{
				// Same steps as in the single case, but the first location's colour and button go
				// into the two-location panel.
				sRifiutoInfo infoLoc1 = cWelnofenViewModel.Instance.getRifiutoInfo(rifiuto.loc1_name);
				GradientDrawable drawblLoc2ColorIn = (GradientDrawable)layoutLoc2color.Background;
				if (infoLoc1.descrizione == null)
				{
					drawblLoc2ColorIn.SetColor(Color.Gray);
				}
				else
				{
					drawblLoc2ColorIn.SetColor(Color.Rgb(infoLoc1.colore.r, infoLoc1.colore.g, infoLoc1.colore.b));
					List<String> lstModConferimento1 = cWelnofenViewModel.Instance.getModalita(rifiuto.loc1_name, out error);
					if (lstModConferimento1 != null)
					{
						if (lstModConferimento1.Count > 0)
						{
							btnStampaModalitaRaccolta2.Visibility = ViewStates.Visible;
							_msgConferimento1 = lstModConferimento1[0];
							if (rifiuto.subtitle != "")
							{
								_msgConferimento1 = rifiuto.subtitle + _msgConferimento1;
							}
							_msgTitoloConferimento1 = infoLoc1.descrizione;
						}
					}
				}
				lblRifiutoNomeLoc2.Text = rifiuto.location1_text;
				int resIdLoc1 = this.Resources.GetIdentifier(rifiuto.loc1_image.Substring(0, rifiuto.loc1_image.IndexOf(".")), "drawable", this.PackageName);
				imgLoc1.SetImageResource(resIdLoc1);
				// The second location repeats the lookup with loc2_name and fills message 2, which
				// button 3 shows.
				sRifiutoInfo infoLoc2 = cWelnofenViewModel.Instance.getRifiutoInfo(rifiuto.loc2_name);
				GradientDrawable drawblLoc2McRisIn = (GradientDrawable)layoutLoc2McRis.Background;
				if (infoLoc2.descrizione == null)
				{
					drawblLoc2McRisIn.SetColor(Color.Gray);
				}
				else
				{
					drawblLoc2McRisIn.SetColor(Color.Rgb(infoLoc2.colore.r, infoLoc2.colore.g, infoLoc2.colore.b));
					List<String> lstModConferimento2 = cWelnofenViewModel.Instance.getModalita(rifiuto.loc2_name, out error);
					if (lstModConferimento2 != null)
					{
						if (lstModConferimento2.Count > 0)
						{
							btnStampaModalitaRaccolta3.Visibility = ViewStates.Visible;
							_msgConferimento2 = lstModConferimento2[0];
							if (rifiuto.subtitle != "")
							{
								_msgConferimento2 = rifiuto.subtitle + _msgConferimento2;
							}
							_msgTitoloConferimento2 = infoLoc2.descrizione;
						}
					}
				}
				lblRifiutoNomeLoc1a.Text = rifiuto.location2_text;
				int resIdLoc2 = this.Resources.GetIdentifier(rifiuto.loc2_image.Substring(0, rifiuto.loc2_image.IndexOf(".")), "drawable", this.PackageName);
				imgLoc2.SetImageResource(resIdLoc2);
				// Only the layout for the chosen case becomes visible; the other stays hidden from
				// the reset above.
				layoutLoc2.Visibility = ViewStates.Visible;
			}
		}
		protected override void OnResume()
		{
			base.OnResume();
			// This is reported on each resume, not only on creation, so returning to this screen
			// counts again.
			cWelnofenViewModel.Instance.SendAnalyticScreen("RIFIUTO_DETTAGLIO");
		}
		public override void OnBackPressed()
		{
			this.Finish();
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}
}
