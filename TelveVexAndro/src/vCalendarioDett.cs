/*
 * Shows the collection calendar and drop-off instructions for one waste type, whose code arrives
 * in the "rifiutoCode" intent extra. OnCreate stores the code through setTipoRifiuto, then uses it
 * to fetch the drop-off text for the button and the calendar entries for the list from the shared
 * view model singleton. For that reason setTipoRifiuto must run before either lookup.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Graphics.Drawables;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using BaseLib.ViewModel;
using UtilityLib.Andro;
using Android.Util;
using Android.OS;
using Android.Media;
using Android.Views;
using Android.Graphics;
using BaseLib.Database;

namespace TelveVex.Andro
{
	[Activity(Label = "Calendario"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vCalendarioDett : BaseActivity
	{
		String _rifiutoCode;
		String _rifiutoDescr;
		List<String> _msgConferimento;
		String _icoImageName;
		Android.Graphics.Color _pnlColor;

		public vCalendarioDett() : base(cWelnofenViewModel.Instance)
		{ }
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			this.SupportActionBar.Hide();
			SetContentView(Resource.Layout.activity_Calendario);

			String lRifiutoCode = this.Intent.GetStringExtra("rifiutoCode");
			setTipoRifiuto(lRifiutoCode);

			Button btnModalita = FindViewById<Button>(Resource.Id.btnModCalendario);
			ListView lstCalendario = FindViewById<ListView>(Resource.Id.lstCalendario);

			btnModalita.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);

			String lError = "";
			// The click lambda captures the variable lError, not its current value; getCalendario
			// below writes its own variable, so the click shows the drop-off error, if any.
			_msgConferimento = cWelnofenViewModel.Instance.getModalita(_rifiutoCode, out lError);
			btnModalita.Click += (sender, e) =>
			{
				if (lError != "")
				{
					_message.ShowMessage("Modalità di Conferimento", lError);
				}
				else
				{
					// Only the first drop-off entry is shown, so when there is no error the list
					// must hold at least one item.
					_message.ShowMessage("Modalità di Conferimento", _msgConferimento[0]);
				}
			};

			List<cCalendario> lstCalend = cWelnofenViewModel.Instance.getCalendario(_rifiutoCode, out String lErrorCalendario);
			lstCalendario.Adapter = new calendarioAdapter(this, lstCalend);
		}

		public void setTipoRifiuto(String aRifiutoCode)
		{
			_rifiutoCode = aRifiutoCode;
			sRifiutoInfo lInfo = cWelnofenViewModel.Instance.getRifiutoInfo(aRifiutoCode);
			_rifiutoDescr = lInfo.descrizione;
			// icoName must contain a dot, because only the part before the first dot is kept:
			// "icon.png" gives "icon". Without a dot, IndexOf returns -1 and Substring throws.
			_icoImageName = lInfo.icoName.Substring(0, lInfo.icoName.IndexOf("."));
			_pnlColor = new Android.Graphics.Color(lInfo.colore.r, lInfo.colore.g, lInfo.colore.b);
		}
		protected override void OnResume()
		{
			base.OnResume();
			cWelnofenViewModel.Instance.SendAnalyticScreen("CALENDARIO_DETTAGLIO");
		}
		public override void OnBackPressed()
		{
			this.Finish();
			// This runs after Finish so that the slide-right animation replaces the default
			// closing transition.
			this.OverridePendingTransition(Resource.Animation.anim_slide_right_in, Resource.Animation.anim_slide_right_out);
		}
	}
}
