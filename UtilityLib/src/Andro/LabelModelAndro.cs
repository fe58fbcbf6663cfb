/*
 * Adapts a TextView to ILabelViewModel, casting objView back to TextView for text, color, font,
 * size and style, and routing taps to a caller's action. The activity is held only for its assets
 * when a font file is loaded.
 */
using Android.Graphics;
using System;
using UtilityLib.ViewModel;
using Android.Widget;
using Android.App;

namespace UtilityLib.Andro
{
    public class LabelModelAndro : BaseModelAndro, ILabelViewModel
    {
        private Activity _Context;
        /// <summary>
        /// The click handler currently attached, kept so a later CustomClick can detach it.
        /// </summary>
        private EventHandler _eventHandler;
        public LabelModelAndro(TextView iTextView, Activity iContext)
        {
            this.objView = iTextView;
            this._Context = iContext;
        }
        public void SetText(string iText)
        {
            (this.objView as TextView).Text = iText;
        }
        public string GetText()
        {
            return (this.objView as TextView).Text;
        }
        public void SetTextColor(string iColor)
        {
            // Empty input leaves the text color alone, and a missing '#' is added before parsing.
            if (string.IsNullOrEmpty(iColor))
            {
                return;
            }
            if (iColor[0] != '#')
            {
                iColor = "#" + iColor;
            }
            Color color = Color.ParseColor(iColor);
            (this.objView as TextView).SetTextColor(color);
        }

        public void SetFontType(string iFontParthAndName)
        {
            Typeface appFont = Typeface.CreateFromAsset(this._Context.Assets, iFontParthAndName);
            (objView as TextView).Typeface = appFont;
        }
        /// <summary>
        /// The size is in density-independent pixels.
        /// </summary>
        public void SetFontSize(float iTextSize)
        {
            (this.objView as TextView).SetTextSize( Android.Util.ComplexUnitType.Dip, iTextSize);
        }

        /// <summary>
        /// Passing a null typeface applies the style to the default typeface, so a custom font is
        /// dropped.
        /// </summary>
        public void bold()
        {
            (this.objView as TextView).SetTypeface(null, TypefaceStyle.Bold);
        }
        public void boldItalic()
        {
            (this.objView as TextView).SetTypeface(null, TypefaceStyle.BoldItalic);
        }
        public void Italic()
        {
            (this.objView as TextView).SetTypeface(null, TypefaceStyle.Italic);
        }
        public void normal()
        {
            (this.objView as TextView).SetTypeface(null, TypefaceStyle.Normal);
        }

        /// <summary>
        /// Removing the old handler first means repeat calls replace the action instead of stacking
        /// it. Subscribing to Click also makes the label respond to taps.
        /// </summary>
        public void CustomClick(Action action)
        {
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
