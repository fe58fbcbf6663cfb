/*
 * Adds search behaviour to the text box model. A text-change action also hides the keyboard when
 * the box is emptied, and a search action fires from the keyboard's Search key.
 */
using System;
using Android.App;
using Android.Widget;
using Android.Content;
using UtilityLib.ViewModel;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class SearchBoxModelAndro : TextBoxModelAndro, ISearchBoxViewModel
    {
        public SearchBoxModelAndro(EditText iEditText, Activity iContext) : base(iEditText, iContext)
        {

        }

        public void SetSearchAction(Action iSearchAction, Action iEditingAction)
        {
            // A null action adds no handler. Each call adds handlers on top of those from earlier
            // calls.
            if (iEditingAction != null)
            {
                ((EditText)this.objView).TextChanged += (sender, e) =>
                {

                    // Emptying the box hides the keyboard. _Context must be a BaseActivity, or the
                    // cast throws.
                    if (((EditText)this.objView).Text == "")
                    {
                        ((BaseActivity)this._Context).HideKeyboard();
                    }
                    iEditingAction();
                };
            }

            if (iSearchAction != null)
            {
                ((EditText)this.objView).EditorAction += (sender, e) =>
                {
                    // Other editor actions, such as Done or Go, are ignored.
                    if (e.ActionId == Android.Views.InputMethods.ImeAction.Search)
                    {
                        ((BaseActivity)this._Context).HideKeyboard();
                        iSearchAction();
                    }
                };
            }

        }

    }
}
