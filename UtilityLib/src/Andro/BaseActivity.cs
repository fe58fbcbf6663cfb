/*
 * Base activity that ties a shared view model to Android UI helpers and passes its lifecycle on to
 * an optional model class. The constructor builds a dispatcher, a message presenter and a wait
 * panel from the view model's divider colour and themes. OnResume hands these to the view model
 * each time the activity comes to the front. OnCreate can host a fragment whose type name and
 * title arrive as intent extras, the same two extras that openFragmentAsActivity writes. Two
 * overlays can be laid over the content: a retry panel, which is taken down again on resume, and a
 * blocking panel with an optional store button.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;

using Android.App;
using Android.Content;
using Android.Runtime;
using AndroidX.AppCompat.App;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using Android.Graphics.Drawables;

using Android.Gms.Common;

using Java.IO;

using Newtonsoft.Json;
using UtilityLib.ViewModel;
using Android.Widget;
using AndroidX.Fragment.App;

namespace UtilityLib.Andro
{
    public class BaseActivity : AppCompatActivity    {

        /// <summary>
        /// Shared with the helpers below. OnResume writes Dispatcher, vmMessage and WaitPanel into
        /// it.
        /// </summary>
        private cBaseViewModel _viewModel;

        /// <summary>
        /// The retry panel is inflated once by addNoInternetMessage and reused by later calls. The
        /// message and the refresh action given at that first call stay bound to it.
        /// </summary>
        protected View _refreshView;
        /// <summary>
        /// The blocking overlay is inflated once by blockViewController and re-added on each call.
        /// </summary>
        protected View _blockView;

        /// <summary>
        /// The parent the retry panel was last added to. OnResume and the panel's buttons remove
        /// the panel from here.
        /// </summary>
        protected ViewGroup _mainPanel;

        protected androDispacher _dispacher;
        protected androMessage _message;
        protected androWaitPanel _waitPanel;

        protected bool _forceUpdate = true;



        public BaseActivity(cBaseViewModel aViewModel)
        {
            _viewModel = aViewModel;

            this._dispacher = new androDispacher(this);
            this._message = new androMessage(this, aViewModel.messageDividerColor, aViewModel.messagePanelTheme);
            this._waitPanel = new androWaitPanel(this, aViewModel.messageDividerColor, aViewModel.waitPanelTheme);
        }

        #region Attributi



        /// <summary>
        /// This optional lifecycle listener must be assigned before OnCreate reaches its check for
        /// onCreate to be forwarded. Each hook below is skipped while it is null.
        /// </summary>
        public IBaseModelClass _modelClass;

        #endregion

        #region Ciclo vita Activity        

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Type.GetType resolves the name only if it is assembly-qualified or the type is in
            // the calling assembly or the core library. Otherwise it returns null and
            // CreateInstance throws. The type also needs a parameterless constructor and must
            // derive from oBaseFragmentSherlock, or the creation or the cast fails.
            if (this.Intent.HasExtra("childFragmentClassName"))
            {
                var lfragmentClass = this.Intent.GetStringExtra("childFragmentClassName");
                var lFragmentTitle = this.Intent.GetStringExtra("childFragmentTitle");
                this.Title = lFragmentTitle;
                var lFragment = (oBaseFragmentSherlock)Activator.CreateInstance(Type.GetType(lfragmentClass));
                // The fragment fills the window's root content view.
                SupportFragmentManager.BeginTransaction()
                    .Replace(Android.Resource.Id.Content, lFragment)
                    .Attach(lFragment)
                    .Commit();
            }

            if (this._modelClass != null)
            {
                this._modelClass.onCreate();
            }
        }

        protected override void OnDestroy()
        {
            // The model hears onDestroy before the base activity is torn down.
            if (this._modelClass != null)
            {
                this._modelClass.onDestroy();
            }
            base.OnDestroy();
        }

        protected override void OnResume()
        {
            base.OnResume();


            // These are re-pointed on every resume, so the work, messages and wait panel the view
            // model drives all land on whichever BaseActivity resumed last.
            _viewModel.Dispatcher = _dispacher;
            _viewModel.vmMessage = _message;
            _viewModel.WaitPanel = _waitPanel;

            // A wait panel still open when the activity went to the background is closed on
            // return.
            _waitPanel.Hide();

            // A retry panel is taken down on every resume. It stays cached in _refreshView for the
            // next addNoInternetMessage call.
            if (_mainPanel != null && _refreshView != null)
            {
                _mainPanel.RemoveView(_refreshView);
            }


            if (this._modelClass != null)
            {
                this._modelClass.onShowView();
            }
        }

        /// <summary>
        /// onShowView fires on resume, but onHideView fires only on stop. A pause that never
        /// reaches OnStop is therefore followed by another onShowView with no onHideView in
        /// between.
        /// </summary>
        protected override void OnStop()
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
            // The content root's window token is used, so the keyboard is hidden whichever view in
            // the window holds focus.
            ViewGroup lRoot = FindViewById<ViewGroup>(Android.Resource.Id.Content);
            InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            imm.HideSoftInputFromWindow(lRoot.WindowToken, 0);
        }

        /// <summary>
        /// Apri la tastiera
        /// </summary>
        /// <param name="input"></param>
        public void ShowKeyboard(View input)
        {
            InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
            imm.ShowSoftInput(input, ShowFlags.Implicit);
        }

        /// <summary>
        /// Open fragment type to FragmentActiviy
        /// </summary>
        /// <param name="aActivityType"></param>
        /// <param name="aFullClassName"></param>
        /// <param name="aActivityTitle"></param>
        /// <param name="parameters"></param>
        public void openFragmentAsActivity(Type aActivityType, string aFullClassName, string aActivityTitle, Dictionary<string, string> parameters = null)
        {
            Intent intent = new Intent(this, aActivityType);
            intent.PutExtra("childFragmentClassName", aFullClassName);
            intent.PutExtra("childFragmentTitle", aActivityTitle);

            // Parameters are written after the two fragment extras, so a parameter named
            // childFragmentClassName or childFragmentTitle replaces them.
            if (parameters != null)
            {
                foreach (string paramKey in parameters.Keys)
                {
                    intent.PutExtra(paramKey, parameters[paramKey]);
                }
            }

            StartActivity(intent);
        }


        /// <summary>
        /// Shows the retry panel inside aMainPanel, or inside the content root when aMainPanel is
        /// null. An aResource of -1 selects the built-in lRefreshData layout. Any other layout must
        /// contain txtTitolo, btnRefresh and btnClose, since they are looked up without null
        /// checks.
        /// </summary>
        public void addNoInternetMessage(ViewGroup aMainPanel, int aResource, string aMessage, Action aAction)
        {
            if (aMainPanel != null)
            {
                _mainPanel = aMainPanel;
            }
            else
            {
                _mainPanel = FindViewById<ViewGroup>(Android.Resource.Id.Content);
            }

            int lResID = Resource.Layout.lRefreshData;

            if (aResource != -1)
            {
                lResID = aResource;
            }

            // The button handlers read _mainPanel only when clicked, so they remove the panel from
            // whichever parent the latest call chose.
            if (_refreshView == null)
            {
                _refreshView = this.LayoutInflater.Inflate(lResID, null);

                // An empty message keeps the text the layout already carries.
                if (aMessage != "")
                {
                    TextView txtTitolo = _refreshView.FindViewById<TextView>(Resource.Id.txtTitolo);
                    txtTitolo.Text = aMessage;
                }

                ImageButton btnRefresh = _refreshView.FindViewById<ImageButton>(Resource.Id.btnRefresh);
                btnRefresh.Click += (object sender, EventArgs e) =>
                {
                    // The panel is removed before the action runs, so an action that calls
                    // addNoInternetMessage again can show it afresh.
                    _mainPanel.RemoveView(_refreshView);
                    aAction();
                };

                ImageButton btnClose = _refreshView.FindViewById<ImageButton>(Resource.Id.btnClose);
                btnClose.Click += (object sender, EventArgs e) =>
                {
                    _mainPanel.RemoveView(_refreshView);
                };
            }

            // A panel still shown from an earlier call is taken off its parent first, because a
            // view may have only one parent.
            (_refreshView.Parent as ViewGroup)?.RemoveView(_refreshView);
            _mainPanel.AddView(_refreshView);
        }

        /// <summary>
        /// Blocca la view chiamante in caso di versione obsoleta
        /// </summary>
        public void blockViewController(string aMessage, string aUrlStore)
        {
            // This overlay always goes into the content root, unlike the retry panel, which can
            // take a caller's panel.
            ViewGroup mainPanel = FindViewById<ViewGroup>(Android.Resource.Id.Content);

            if (_blockView == null)
            {
                _blockView = this.LayoutInflater.Inflate(Resource.Layout.lBlockMessage, null);

                RelativeLayout rlMainBlock = _blockView.FindViewById<RelativeLayout>(Resource.Id.rlMainBlock);
                // The overlay's touch listener only writes a log line.
                rlMainBlock.Touch += (object sender, View.TouchEventArgs e) =>
                {
                    System.Console.WriteLine("RL TOUCH");
                };


                if (!string.IsNullOrEmpty(aMessage))
                {
                    TextView txtTitolo = _blockView.FindViewById<TextView>(Resource.Id.txtTitolo);
                    txtTitolo.Text = aMessage;
                }

                Button btnStore = _blockView.FindViewById<Button>(Resource.Id.btnStore);
                // Without a store URL the button is hidden rather than left without a handler.
                if (!string.IsNullOrEmpty(aUrlStore))
                {
                    btnStore.Click += (object sender, EventArgs e) =>
                    {
                        // ACTION_VIEW on the parsed URL lets the system choose the app that opens
                        // it.
                        StartActivity(new Intent(Intent.ActionView, Android.Net.Uri.Parse(aUrlStore)));
                    };
                }
                else
                {
                    btnStore.Visibility = ViewStates.Gone;
                }
            }


            // The AppCompat action bar: the framework one is null under an AppCompat theme.
            SupportActionBar.Hide();
            (_blockView.Parent as ViewGroup)?.RemoveView(_blockView);
            mainPanel.AddView(_blockView);
        }
        #endregion

    }
}
