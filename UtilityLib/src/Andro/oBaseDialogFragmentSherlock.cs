/*
 * A dialog fragment base that forwards its lifecycle to an optional model class and offers
 * keyboard helpers, in the same way as oBaseFragmentSherlock. onCreate fires after the base
 * create, and onDestroy fires before the base destroy. onShowView fires on each resume and
 * onHideView on stop. The keyboard helpers go through the host Activity, so they need the fragment
 * to be attached.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using Android.Content.PM;
using UtilityLib.ViewModel;





namespace UtilityLib.Andro
{
    public class oBaseDialogFragmentSherlock : AndroidX.Fragment.App.DialogFragment
    {
        #region Attributi
        /// <summary>
        /// Must be assigned before OnCreate for onCreate to be forwarded. While it is null, every
        /// hook is skipped.
        /// </summary>
        public IBaseModelClass modelClass;
        #endregion


        #region Override
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (this.modelClass != null)
            {
                this.modelClass.onCreate();
            }
        }

        public override void OnDestroy()
        {
            // The model hears onDestroy while the fragment is still whole, before the base tears
            // it down.
            if (this.modelClass != null)
            {
                this.modelClass.onDestroy();
            }
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (this.modelClass != null)
            {
                this.modelClass.onShowView();
            }
        }

        /// <summary>
        /// This hook is paired with OnResume, not OnPause. A pause without a stop leads to another
        /// onShowView with no onHideView in between.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            if (this.modelClass != null)
            {
                this.modelClass.onHideView();
            }
        }

        #endregion


        #region Public Methods
        /// <summary>
        /// Nasconde la tastiera a video
        /// </summary>
        public void HideKeyboard()
        {
            // The token comes from the host activity's content root, not from a view inside this
            // dialog.
            ViewGroup lRoot = Activity.FindViewById<ViewGroup>(Android.Resource.Id.Content);
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(lRoot.WindowToken, 0);
        }

        /// <summary>
        /// Apri la tastiera
        /// </summary>
        /// <param name="input"></param>
        public void ShowKeyboard(Android.Views.View input)
        {
            // The caller supplies the view that is to receive input.
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(input, ShowFlags.Implicit);
        }
        #endregion
    }

}
