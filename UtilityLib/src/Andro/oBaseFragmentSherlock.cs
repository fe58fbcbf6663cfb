/*
 * A fragment base that forwards its lifecycle to an optional model class and offers keyboard
 * helpers. BaseActivity.OnCreate creates this type from an intent extra, so subclasses it opens
 * need a parameterless constructor. onCreate follows the base create, and onDestroy precedes the
 * base destroy. onShowView fires on every resume and onHideView on stop. The keyboard helpers use
 * the host Activity, so they need the fragment to be attached.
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
    public class oBaseFragmentSherlock : AndroidX.Fragment.App.Fragment
    {
        #region Attributi
        /// <summary>
        /// Must be set before OnCreate runs for onCreate to be forwarded. While it is null, every
        /// hook is skipped.
        /// </summary>
        public IBaseModelClass _modelClass;
        #endregion


        #region Override
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            if (this._modelClass != null)
            {
                this._modelClass.onCreate();
            }
        }

        public override void OnDestroy()
        {
            // The model is told before the base fragment is destroyed.
            if (this._modelClass != null)
            {
                this._modelClass.onDestroy();
            }
            base.OnDestroy();
        }

        public override void OnResume()
        {
            base.OnResume();
            if (this._modelClass != null)
            {
                this._modelClass.onShowView();
            }
        }

        /// <summary>
        /// This hook is paired with OnResume, not OnPause. A pause that never reaches a stop gives
        /// two onShowView calls with no onHideView between them.
        /// </summary>
        public override void OnStop()
        {
            base.OnStop();
            if (this._modelClass != null)
            {
                this._modelClass.onHideView();
            }
        }
        #endregion


        #region Public Methods
        /// <summary>
        /// Nasconde la tastiera a video
        /// </summary>
        public void HideKeyboard()
        {
            // The window token of the activity's content root hides the keyboard whichever view in
            // that window has focus.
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
            // Goes through the host Activity, which is null once the fragment is detached.
            InputMethodManager imm = (InputMethodManager)Activity.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(input, ShowFlags.Implicit);
        }

        #endregion

    }
}
