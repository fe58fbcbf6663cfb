/*
 * Settings fragment for local notifications: a checkbox turns them on or off and a radio group
 * picks the hour, and both values are stored in the cVmNotifiche singleton. OnCreateView builds
 * one radio button per entry of lstOrariStr and tags each with its position. ValorizzaControlli
 * redraws the views from the view model on resume and after each checkbox change. A flag stops the
 * check that the code makes while redrawing from being saved back as if the user had chosen it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using Android.Views;
using UtilityLib.Andro;
using BaseLib.ViewModel;
using Android.Graphics;

namespace TelveVex.Andro
{
	[Activity(Label = "Configurazione"
		, ScreenOrientation = ScreenOrientation.Portrait
		, Exported = true)]
	public class vConfig : oBaseFragmentSherlock
	{
		CheckBox _chkNotifiche;
		ImageView _imgUsers;
		TextView _lblSpiegazioneNotifiche;
		TextView _lblTestoOrari;
		LinearLayout _pnlOrari;
		RadioGroup _rgOrari;
		Boolean _disableNotification = false;

		readonly List<RadioButton> _lstRadioButton = new List<RadioButton>();

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			_modelClass = cVmNotifiche.Instance;
		}
		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			View lView = inflater.Inflate(Resource.Layout.activity_Configurazione, container, false);

			_imgUsers = lView.FindViewById<ImageView>(Resource.Id.imgUsers);
			_chkNotifiche = lView.FindViewById<CheckBox>(Resource.Id.chkNotifiche);
			_lblSpiegazioneNotifiche = lView.FindViewById<TextView>(Resource.Id.lblSpiegazioneNotifiche);
			_lblTestoOrari = lView.FindViewById<TextView>(Resource.Id.lblTestoOrari);
			_pnlOrari = lView.FindViewById<LinearLayout>(Resource.Id.pnlOrari);
			_rgOrari = lView.FindViewById<RadioGroup>(Resource.Id.rgOrari);

			_chkNotifiche.SetTypeface(oAppWelnofenAppManager.Instance.fontTitle, TypefaceStyle.Normal);
			_lblSpiegazioneNotifiche.SetTypeface(oAppWelnofenAppManager.Instance.fontNormal, TypefaceStyle.Normal);


			// This is set before the handler is attached, so restoring the saved state does not
			// write it back to the view model.
			_chkNotifiche.Checked = cVmNotifiche.Instance.NotificheAbilitate;

			_chkNotifiche.CheckedChange += delegate
			{
				cVmNotifiche.Instance.NotificheAbilitate = _chkNotifiche.Checked;
				ValorizzaControlli();
			};

			_lblTestoOrari.Text = "Scegli l'orario al quale vuoi ricevere la notifica";

			//Genera i radio button con i ore per le notifiche
			_lstRadioButton.Clear();
			// The list and the group are emptied together because the view can be created again
			// for the same fragment. List positions must keep matching the button tags.
			_rgOrari.RemoveAllViews();
			// Le notifiche locali sono possibili solo dalla versione 4.0 //
			if ((int)Build.VERSION.SdkInt < 14)
			{
				// The checkbox handler is already attached, so if notifications were on, this
				// change also stores false in the view model.
				_chkNotifiche.Checked = false;
				_chkNotifiche.Enabled = false;
			}
			else
			{
				Int32 lNumb = 0;
				foreach (String lStr in cVmNotifiche.Instance.lstOrariStr)
				{
					LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(
						LinearLayout.LayoutParams.WrapContent, LinearLayout.LayoutParams.WrapContent);

					layoutParams.Gravity = GravityFlags.CenterHorizontal;

					RadioButton lRadioButt = new RadioButton(Activity);
					lRadioButt.LayoutParameters = layoutParams;
					lRadioButt.Text = lStr;
					// The tag is the button's position in lstOrariStr. With three entries the
					// buttons get tags 0, 1 and 2, and that number is what NotificheOraIndex
					// stores.
					lRadioButt.Tag = lNumb;
					_rgOrari.AddView(lRadioButt);

					_lstRadioButton.Add(lRadioButt);
					lNumb++;
				}
				_rgOrari.CheckedChange += (sender, e) =>
				{
					if (!_disableNotification)
					{
						cVmNotifiche.Instance.NotificheOraIndex = (Int32)_rgOrari.FindViewById(e.CheckedId).Tag;
					}
				};
			}
			return lView;
		}

		public override void OnResume()
		{
			base.OnResume();
			cWelnofenViewModel.Instance.SendAnalyticScreen("CONFIGURAZIONE");
			ValorizzaControlli();
		}
		private void ValorizzaControlli()
		{
			_chkNotifiche.Text = cVmNotifiche.Instance.getStatoNotifiche();

			//Le notifiche sono possibili solo dalla versione 4.0, non le abilita e mette il msg
			if ((int)Build.VERSION.SdkInt < 14)
			{
				_chkNotifiche.Enabled = false;
				_lblSpiegazioneNotifiche.Text = "Le notifiche sono disponibili solo per versioni di Android 4.0 o successive.";
				_pnlOrari.Visibility = ViewStates.Gone;
				_imgUsers.Visibility = ViewStates.Gone;
			}
			else
			{
				_lblSpiegazioneNotifiche.Text = cVmNotifiche.Instance.getSpiegazioneNotifiche();
				if (cVmNotifiche.Instance.NotificheAbilitate)
				{
					// Check below raises CheckedChange; this flag makes the handler skip it. The
					// finally block clears the flag even if the index lookup throws.
					_disableNotification = true;
					try
					{
						_pnlOrari.Visibility = ViewStates.Visible;
						// NotificheOraIndex must be a valid position in _lstRadioButton. On API
						// levels below 14 no buttons exist, but this branch is never reached
						// there.
						_rgOrari.Check(_lstRadioButton[cVmNotifiche.Instance.NotificheOraIndex].Id);
					}
					finally
					{
						_disableNotification = false;
					}
				}
				else
				{
					_pnlOrari.Visibility = ViewStates.Gone;
				}
			}
		}
	}
}
