/*
 * Shows the next collection: its date, the waste types collected and a message, all produced by
 * one view model call. Below them comes a row of coloured icon badges, one for each waste type in
 * the returned list.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.OS;
using Android.Widget;
using BaseLib.ViewModel;
using UtilityLib.Andro;

namespace TelveVex.Andro
{
	[Activity(Label = "Prossimo Ritiro"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vProssimoRitiro : BaseActivity
	{
		String _data;
		String _rifiuti;
		String _messaggio;
		List<sRifiutoInfo> _listaRifiuti;

		public vProssimoRitiro() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_ProssimoRitiro);

			TextView lblData = FindViewById<TextView>(Resource.Id.lblProssimoRitiroData);
			TextView lblRifiuti = FindViewById<TextView>(Resource.Id.lblProssimoRitiroRifiuti);
			TextView lblMessaggio = FindViewById<TextView>(Resource.Id.lblProssimoRitiroMessage);
			LinearLayout pnlRifiuti = FindViewById<LinearLayout>(Resource.Id.pnlRifiuti);

			// Fills the four fields through out parameters. _listaRifiuti must not be null,
			// because the loop below reads its Count.
			cWelnofenViewModel.Instance.getMessaggiProssimoRitiro(out _data, out _rifiuti, out _messaggio, out _listaRifiuti);

			lblData.Text = _data;
			lblRifiuti.Text = _rifiuti;
			lblMessaggio.Text = _messaggio;

			for (int i = 0; i < _listaRifiuti.Count; i++)
			{
				//genero bottoni rifiuti
				int padding = (int)(15 * this.Resources.DisplayMetrics.Density);
				int size = (int)(100 * this.Resources.DisplayMetrics.Density);
				ImageView bottone = new ImageView(this);
				bottone.SetPadding(padding, padding, padding, padding);
				bottone.SetBackgroundResource(Resource.Drawable.poligono_diletta);
				bottone.LayoutParameters = new Android.Views.ViewGroup.LayoutParams(size, size);
				bottone.SetScaleType(ImageView.ScaleType.CenterInside);
				// The drawable name is the icon file name up to its first dot; a name without a
				// dot makes Substring throw.
				int resId = this.Resources.GetIdentifier(_listaRifiuti[i].icoName.Substring(0, _listaRifiuti[i].icoName.IndexOf(".")), "drawable", this.PackageName);

				bottone.SetImageResource(resId);
				// The cast depends on poligono_diletta being a shape drawable. Each badge is
				// coloured with its waste type's RGB, on its own copy of the shape (Mutate).
				Android.Graphics.Drawables.GradientDrawable drawbl = (Android.Graphics.Drawables.GradientDrawable)bottone.Background.Mutate();
				drawbl.SetColor(new Android.Graphics.Color(_listaRifiuti[i].colore.r, _listaRifiuti[i].colore.g, _listaRifiuti[i].colore.b));
				// The white border is 4 pixels wide whatever the screen density.
				drawbl.SetStroke(4, Android.Graphics.Color.White);

				// Badges are appended in list order.
				pnlRifiuti.AddView(bottone);

			}
		}
		protected override void OnResume()
		{
			base.OnResume();
			cWelnofenViewModel.Instance.SendAnalyticScreen("PROSSIMO_RITIRO");
		}
		public override void OnBackPressed()
		{
			this.Finish();
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}
}
