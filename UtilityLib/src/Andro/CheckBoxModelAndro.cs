/*
 * Adapts a CheckBox to ICheckBoxViewModel, casting objView back to CheckBox for text, checked
 * state, text color, font, size and style, and passing check changes on to a caller's action. The
 * activity supplies the assets that font files load from.
 */
using System;
using Android.Graphics;
using Android.App;
using Android.Views;
using Android.Widget;
using UtilityLib.ViewModel;

namespace UtilityLib.Andro
{
    public class CheckBoxModelAndro : BaseModelAndro, ICheckBoxViewModel
    {
        private Android.App.Activity _Context;
        public CheckBoxModelAndro(CheckBox iCheckbox, Activity iContext)
        {
            this.objView = iCheckbox;
            this._Context = iContext;
        }
        public void SetText(string iText)
        {
            (this.objView as CheckBox).Text = iText;
        }
        public string GetText()
        {
            return (this.objView as CheckBox).Text;
        }
        /// <summary>
        /// A change made here also raises CheckedChange, so actions registered through
        /// CheckedChange run for it too.
        /// </summary>
        public void SetChecked(bool iChecked)
        {
            (this.objView as CheckBox).Checked = iChecked;
        }
        public bool GetChecked()
        {
            return (this.objView as CheckBox).Checked;
        }
        public void SetTextColor(string iColor)
        {
            // An empty color leaves the text color as it is, and a color without '#' gets one in
            // front.
            if (string.IsNullOrEmpty(iColor))
            {
                return;
            }
            if (iColor[0] != '#')
            {
                iColor = "#" + iColor;
            }
            Color color = Color.ParseColor(iColor);
            (this.objView as CheckBox).SetTextColor(color);
        }
        public void SetFontType(string iFontParthAndName)
        {
            Typeface appFont = Typeface.CreateFromAsset(this._Context.Assets, iFontParthAndName);
            (objView as CheckBox).Typeface = appFont;
        }
        /// <summary>
        /// The size is in density-independent pixels.
        /// </summary>
        public void SetFontSize(float iTextSize)
        {
            (this.objView as CheckBox).SetTextSize(Android.Util.ComplexUnitType.Dip, iTextSize);
        }

        /// <summary>
        /// With a null typeface the style lands on the default typeface, replacing any font from
        /// SetFontType.
        /// </summary>
        public void bold()
        {
            (this.objView as CheckBox).SetTypeface(null, TypefaceStyle.Bold);
        }
        public void boldItalic()
        {
            (this.objView as CheckBox).SetTypeface(null, TypefaceStyle.BoldItalic);
        }
        public void Italic()
        {
            (this.objView as CheckBox).SetTypeface(null, TypefaceStyle.Italic);
        }
        public void normal()
        {
            (this.objView as CheckBox).SetTypeface(null, TypefaceStyle.Normal);
        }

        /// <summary>
        /// Each call adds another subscription and none is removed, so after two calls both actions
        /// run on every change. The action receives no state, so read GetChecked inside it.
        /// </summary>
        public void CheckedChange(Action action)
        {

            (this.objView as CheckBox).CheckedChange += (sender, e) =>
            {
                action();
            };
        }
    }
}
