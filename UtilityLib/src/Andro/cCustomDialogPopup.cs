/*
 * Shows a frameless, full-theme dialog fragment with a title, a central text and an image button
 * that closes it. The constructor stores the texts, the colors and a size in dp, and makes each
 * color start with '#'. OnCreateView inflates the layout, sizes the main panel, applies the colors
 * and wires the close button. OnResume clears the window background so only the panel's own color
 * shows.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Graphics;
using Android.Util;
using Android.Graphics.Drawables;


namespace UtilityLib.Andro
{
    public class cCustomDialogPopup : oBaseDialogFragmentSherlock
    {
        private Bitmap _Image = null;
        private string _Text = string.Empty;
        /// <summary>
        /// The defaults are opaque white text on opaque black, in #AARRGGBB form.
        /// </summary>
        private string _TextColor = "#ffffffff";
        private string _BackColor = "#ff000000";
        private string _Titolo = string.Empty;
        /// <summary>
        /// Height and width are in dp and are converted to pixels in OnCreateView. Constructor
        /// values of zero or less keep these defaults.
        /// </summary>
        private int _Height = 400;
        private int _Width = 300;

        private TextView _TxtTitolo;
        private LinearLayout _LLMain;
        private ImageButton _btnClose;
        private TextView _TxtText;

        public cCustomDialogPopup(string iTitolo, string iText, Bitmap iImage, string iTextColor = "", string iBackColor = "", int iHeight = -1, int iWidth = -1)
        {
            _Titolo = iTitolo;
            _Text = iText;
            _Image = iImage;
            if (!string.IsNullOrEmpty(iTextColor))
            {
                _TextColor = iTextColor;
                // Only a missing leading '#' is added; for example, "ff0000" becomes "#ff0000".
                // The rest is not checked, so ParseColor in OnCreateView throws on a bad value.
                if (_TextColor[0] != '#')
                {
                    _TextColor = "#" + _TextColor;
                }
            }
            if (!string.IsNullOrEmpty(iBackColor))
            {
                _BackColor = iBackColor;
                if (_BackColor[0] != '#')
                {
                    _BackColor = "#" + _BackColor;
                }
            }
            if (iHeight > 0)
            {
                _Height = iHeight;
            }
            if (iWidth > 0)
            {
                _Width = iWidth;
            }
            // The style must be set before the dialog is created.
            SetStyle(StyleNoFrame, global::Android.Resource.Style.Theme);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View layout = inflater.Inflate(Resource.Layout.lCustomDialogPopup, container, false);
            // The no-title request is made here because window features cannot be requested once
            // the fragment's view has been set as the dialog's content.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);

            _TxtTitolo = layout.FindViewById<TextView>(Resource.Id.customPopupTxtTitolo);
            _LLMain = layout.FindViewById<LinearLayout>(Resource.Id.customPopupLLmain);
            _btnClose = layout.FindViewById<ImageButton>(Resource.Id.customPopupBtnClose);
            _TxtText = layout.FindViewById<TextView>(Resource.Id.customPopupTxtTestoCentrale);

            ViewGroup.LayoutParams p = _LLMain.LayoutParameters;
            // ApplyDimension with Dip multiplies by the display density. At density 2.0, the
            // default 300 dp width becomes 600 px and the 400 dp height becomes 800 px.
            p.Width = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, _Width, Resources.DisplayMetrics);
            p.Height = (int)TypedValue.ApplyDimension(ComplexUnitType.Dip, _Height, Resources.DisplayMetrics);
            _LLMain.LayoutParameters = p;

            _LLMain.SetBackgroundColor(Color.ParseColor(_BackColor));
            // When a string is empty, its view keeps the layout's own text and color.
            if (!string.IsNullOrEmpty(_Titolo))
            {
                _TxtTitolo.Text = _Titolo;
                _TxtTitolo.SetTextColor(Color.ParseColor(_TextColor));
            }
            if (!string.IsNullOrEmpty(_Text))
            {
                _TxtText.Text = _Text;
                _TxtText.SetTextColor(Color.ParseColor(_TextColor));
            }

            // Without an image the button keeps the layout's own image; it closes the dialog
            // either way.
            if (_Image != null)
            {
                _btnClose.SetImageBitmap(_Image);
            }


            _btnClose.Click += delegate
            {
                Dismiss();
            };

            return layout;
        }

        public override void OnResume()
        {
            // With the window background transparent, the area around the sized panel shows what
            // lies beneath the dialog.
            Dialog.Window.SetBackgroundDrawable(new ColorDrawable(global::Android.Graphics.Color.Transparent));
            base.OnResume();
        }
    }
}
