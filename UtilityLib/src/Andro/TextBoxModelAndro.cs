/*
 * Adapts an EditText to ITextBoxViewModel, casting objView back to EditText for text, color, font,
 * size and style. It can also run a caller's action when the keyboard's Done key is pressed,
 * hiding the keyboard first.
 */
using Android.Graphics;
using System;
using UtilityLib.ViewModel;
using Android.Widget;
using Android.App;

namespace UtilityLib.Andro
{
    public class TextBoxModelAndro : BaseModelAndro, ITextBoxViewModel
    {
        /// <summary>
        /// Protected so subclasses can reach the activity as well.
        /// </summary>
        protected Activity _Context;
        public TextBoxModelAndro(EditText iEditText, Activity iContext)
        {
            this.objView = iEditText;
            this._Context = iContext;
        }
        public void SetText(string iText)
        {
            (this.objView as EditText).Text = iText;
        }
        public string GetText()
        {
            return (this.objView as EditText).Text;
        }
        /// <summary>
        /// Each call adds another editor-action subscription, so every action registered so far
        /// runs on Done.
        /// </summary>
        public void SetConfirmAction(Action aConfirmAction)
        {
            (this.objView as EditText).EditorAction += (sender, e) =>
            {

                // Other editor actions are ignored. The activity must be a BaseActivity, or the
                // cast throws when Done is pressed.
                if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                {
                    ((BaseActivity)this._Context).HideKeyboard();
                    aConfirmAction();
                }
            };
        }

        public void SetTextColor(string color)
        {
            if (string.IsNullOrEmpty(color))
            {
                return;
            }
            if (color[0] != '#')
            {
                color = "#" + color;
            }
            Color textColor = Color.ParseColor(color);
            (this.objView as EditText).SetTextColor(textColor);
        }
        public void SetFontType(string iFontParthAndName)
        {
            Typeface appFont = Typeface.CreateFromAsset(this._Context.Assets, iFontParthAndName);
            (objView as EditText).Typeface = appFont;
        }
        /// <summary>
        /// The size is in density-independent pixels.
        /// </summary>
        public void SetFontSize(float iTExtSize)
        {
            (this.objView as EditText).SetTextSize(Android.Util.ComplexUnitType.Dip, iTExtSize);
        }
        /// <summary>
        /// A null typeface puts the style on the default typeface and drops any font from
        /// SetFontType.
        /// </summary>
        public void bold()
        {
            (this.objView as EditText).SetTypeface(null, TypefaceStyle.Bold);
        }
        public void boldItalic()
        {
            (this.objView as EditText).SetTypeface(null, TypefaceStyle.BoldItalic);
        }
        public void Italic()
        {
            (this.objView as EditText).SetTypeface(null, TypefaceStyle.Italic);
        }
        public void normal()
        {
            (this.objView as EditText).SetTypeface(null, TypefaceStyle.Normal);
        }

    }
}
