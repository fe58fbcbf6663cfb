/*
 * Adapts a Button to IButtonViewModel, casting objView back to Button to set text, enabled state,
 * text color, font asset, size and style, and to route clicks to a caller's action. The activity
 * is kept only to reach its assets when loading a font.
 */
using System;
using Android.Graphics;
using Android.App;
using Android.Views;
using Android.Widget;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class ButtonModelAndro : BaseModelAndro, IButtonViewModel
    {
        private Activity _context;
        /// <summary>
        /// The single click handler currently attached, remembered so the next CustomClick can
        /// detach it.
        /// </summary>
        private EventHandler _eventHandler;
        public ButtonModelAndro(Button iButton, Activity iContext)
        {
            this.objView = iButton;
            this._context = iContext;
        }
        public bool Enabled
        {
            get { return (this.objView as Button).Enabled; }
            set { (this.objView as Button).Enabled = value; }
        }
        public void SetText(string iText)
        {
            (this.objView as Button).Text = iText;
        }
        public string GetText()
        {
            return (this.objView as Button).Text;
        }

        public void SetTextColor(string color)
        {
            // Unlike the background setter, an empty color leaves the current text color
            // unchanged.
            if (string.IsNullOrEmpty(color))
            {
                return;
            }
            if (color[0] != '#')
            {
                color = "#" + color;
            }
            Color textColor = Color.ParseColor(color);
            (this.objView as Button).SetTextColor(textColor);
        }
        public void SetFontType(string iFontParthAndName)
        {
            // The path is relative to the activity's assets folder.
            Typeface appFont = Typeface.CreateFromAsset(this._context.Assets, iFontParthAndName);
            (objView as Button).Typeface = appFont;
        }
        /// <summary>
        /// The size is in density-independent pixels, so 14 keeps the same physical size on screens
        /// of different density.
        /// </summary>
        public void SetFontSize(float iTExtSize)
        {
            (this.objView as Button).SetTextSize(Android.Util.ComplexUnitType.Dip, iTExtSize);
        }
        /// <summary>
        /// With a null typeface Android applies the style to its default typeface, so a font set by
        /// SetFontType is replaced.
        /// </summary>
        public void bold()
        {
            (this.objView as Button).SetTypeface(null, TypefaceStyle.Bold);
        }
        public void boldItalic()
        {
            (this.objView as Button).SetTypeface(null, TypefaceStyle.BoldItalic);
        }
        public void Italic()
        {
            (this.objView as Button).SetTypeface(null, TypefaceStyle.Italic);
        }
        public void normal()
        {
            (this.objView as Button).SetTypeface(null, TypefaceStyle.Normal);
        }

        public void CustomClick(Action action)
        {
            // Detaching the previous handler makes each call replace the callback rather than add
            // one, so a click runs only the most recent action.
            if (_eventHandler != null)
            {
                objView.Click -= _eventHandler;
            }
            _eventHandler = (sender, e) =>
            {
                action();
            };
            objView.Click += _eventHandler;
        }
    }
}
