/*
 * Shows alert dialogs and toasts for an Activity through IShowMessage. Both dialog methods build a
 * non-cancelable AlertDialog and use the optional theme only when
 * CompatibilityManager.isHoneycomb() is true. They run the caller's action on the UI thread when
 * the positive button is pressed. After showing the dialog, they recolor the title divider when a
 * divider color was given.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class androMessage : IShowMessage
    {
        private string _dividerColor;
        private int? _theme;

        public readonly Activity owner;

        public androMessage(Activity owner, string aDividerColor, int? aTheme = null)
        {
            this.owner = owner;
            _dividerColor = aDividerColor;
            _theme = aTheme;
        }

        #region Metodi Pubblici

        public void ShowMessage(string aTitle, string aMessage, Action aAction = null)
        {
            AlertDialog.Builder alert;

            if (_theme.HasValue && CompatibilityManager.isHoneycomb())
                alert = new AlertDialog.Builder(owner, _theme.Value);
            else
                alert = new AlertDialog.Builder(owner);

            alert.SetTitle(aTitle);
            alert.SetIcon(Android.Resource.Drawable.IcDialogInfo);
            alert.SetMessage(aMessage);

            // The action runs only from this button. A null action just closes the dialog.
            alert.SetPositiveButton("Ok", (sender, e) =>
            {
                if (aAction != null)
                    owner.RunOnUiThread(aAction);
            });

            // Not cancelable means the back key and taps outside do not close the dialog, so a
            // button press is needed to leave it.
            alert.SetCancelable(false);

            AlertDialog dlg = alert.Show();

            if (!String.IsNullOrEmpty(_dividerColor))
            {
                // The divider is looked up by name in the framework's android package. If the
                // theme has no such view, the id is 0 or FindViewById finds nothing, and the color
                // is skipped. ParseColor throws on a string it cannot parse, after the dialog is
                // already showing.
                int titleDividerId = owner.Resources.GetIdentifier("titleDivider", "id", "android");
                View titleDivider = dlg.FindViewById(titleDividerId);

                if (titleDivider != null)
                    titleDivider.SetBackgroundColor(Android.Graphics.Color.ParseColor(_dividerColor));
            }
        }

        public void ShowConfirmMessage(string aTitle, string aMessage, string aOkLabel, string aCancelLabel, Action aAction = null)
        {
            AlertDialog.Builder alert;

            if (_theme.HasValue && CompatibilityManager.isHoneycomb())
                alert = new AlertDialog.Builder(owner, _theme.Value);
            else
                alert = new AlertDialog.Builder(owner);

            alert.SetTitle(aTitle);
            alert.SetIcon(Android.Resource.Drawable.IcDialogAlert);
            alert.SetMessage(aMessage);
            alert.SetCancelable(false);

            alert.SetPositiveButton(aOkLabel, (sender, e) =>
            {
                if (aAction != null)
                    owner.RunOnUiThread(aAction);
            });

            // The cancel button only closes the dialog; no action runs.
            alert.SetNegativeButton(aCancelLabel, (sender, e) =>
            {
            });

            AlertDialog dlg = alert.Show();

             if (!String.IsNullOrEmpty(_dividerColor))
             {
                 int titleDividerId = owner.Resources.GetIdentifier("titleDivider", "id", "android");
                 View titleDivider = dlg.FindViewById(titleDividerId);

                 if (titleDivider != null)
                     titleDivider.SetBackgroundColor(Android.Graphics.Color.ParseColor(_dividerColor));
             }
        }

        public void ShowToastMessage(string aMessage, Action aAction = null)
        {
            // The toast is shown and the action run right away, not when the toast disappears.
            // RunOnUiThread runs it immediately when already on the UI thread, or queues it
            // otherwise.
            Toast.MakeText(owner, aMessage, ToastLength.Short).Show();

            if (aAction != null)
                owner.RunOnUiThread(aAction);
        }
        #endregion
    }
}
