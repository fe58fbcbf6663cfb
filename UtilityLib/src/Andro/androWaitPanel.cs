/*
 * Shows a blocking progress dialog over an activity, with a caller-given title and a fixed
 * message, and dismisses it on Hide. IsActive follows the last Show or Hide call, not whether a
 * dialog is actually on screen.
 */
using UtilityLib.General;
using Android.App;
using Android.Graphics;

namespace UtilityLib.Andro
{
    public class androWaitPanel : IWaitPanel
    {
        /// <summary>
        /// Set true at the start of Show, even when building the dialog then fails.
        /// </summary>
        private bool _isActive;
        private int? _theme;
        private string _dividerColor;
        public bool IsActive { get { return _isActive; } }
        private ProgressDialog _dialogWait;
        public readonly Activity _owner;
        public androWaitPanel(Android.App.Activity owner, string dividerColor, int? theme = null)
        {
            _owner = owner;
            _dividerColor = dividerColor;
            _theme = theme;
        }
        public void Show(string message)
        {
            _isActive = true;
            // Only one dialog exists at a time: a visible one is dismissed before a new one
            // replaces it.
            if ((_dialogWait != null) && _dialogWait.IsShowing)
            {
                _dialogWait.Dismiss();
            }
            // Any failure while building the dialog is swallowed, so Show never throws but may
            // leave nothing on screen.
            try
            {
                // With a theme id the dialog is built and shown step by step; without one, the
                // static helper builds and shows it.
                if (_theme.HasValue)
                {
                    _dialogWait = new ProgressDialog(_owner, _theme.Value);
                    _dialogWait.SetTitle(message);
                    _dialogWait.SetMessage("Attendere per favore");
                    _dialogWait.Indeterminate = true;
                    _dialogWait.Show();
                }
                else
                {
                    _dialogWait = ProgressDialog.Show(_owner, message, "Attendere per favore", true);
                }
                // Back presses and outside taps can't close it; only Hide or the next Show does.
                _dialogWait.SetCancelable(false);
                if (!string.IsNullOrEmpty(_dividerColor))
                {
                    // The divider is a framework view looked up by name, and no tint is applied
                    // when it isn't found.
                    int idDivider = _owner.Resources.GetIdentifier("titleDivider", "id", "android");
                    Android.Views.View divider = _dialogWait.FindViewById(idDivider);
                    if (divider != null)
                    {
                        divider.SetBackgroundColor(Color.ParseColor(_dividerColor));
                    }
                }
            }
            catch
            {
            }
        }
        public void Hide()
        {
            _isActive = false;
            if ((_dialogWait != null) && _dialogWait.IsShowing)
            {
                _dialogWait.Dismiss();
            }
        }
    }
}
