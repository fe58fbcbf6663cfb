/*
 * Shows a paged tutorial. Each page is a panel one display width wide inside a custom horizontal
 * scroll view, and each page holds a sequence of screen fragments swapped into it one at a time.
 * Navigation state lives in cVmTutorial. Buttons and flings call its Avanti and Indietro. The two
 * methods passed to it, goToPage and addDetailImage, scroll one width to another page or replace
 * the screen in the current page. After each change, SetTutorialLabel refreshes the page counter,
 * the next label and the back panel.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using UtilityLib.ViewModel;
using UtilityLib.General;

namespace UtilityLib.Andro
{
    public class vTutorialFragment : oBaseFragmentSherlock, GestureDetector.IOnGestureListener, View.IOnTouchListener
    {
        public vTutorialFragment() { }
        public vTutorialFragment(bool aSwipeEnabled, List<List<cTutorialItem>> aLstImages, Action aEndTutorialCallback, IDispatchOnUIThread aDispatcher)
        {
            _swipeEnabled = aSwipeEnabled;
            _lstImages = aLstImages;
            // The view model receives this fragment's goToPage and addDetailImage, so the panels
            // and screens built in OnCreateView must exist before those callbacks run.
            _tutorial = new cVmTutorial(goToPage, addDetailImage, _lstImages, aEndTutorialCallback, aDispatcher, false);
        }

        private readonly cVmTutorial _tutorial;

        private readonly List<List<cTutorialItem>> _lstImages;
        /// <summary>
        /// This is the display width in pixels. It serves as each page panel's width and as the
        /// scroll distance per page, so one scroll moves exactly one page.
        /// </summary>
        private int _imageWidth;

        private tutorialScrollView svTutorial;
        private LinearLayout pnlTutorial;
        private RelativeLayout pnlIndietro;
        private TextView txtAvanti;
        private TextView txtPage;
        private Button btnIndietro;
        private Button btnAvanti;

        /// <summary>
        /// This list is flat across pages and indexed by an image index counted over all pages. For
        /// example, with pages of 2 and 3 images, the first image of the second page is index 2.
        /// </summary>
        private List<vTutorial_single_screen> _lstScreenView = new List<vTutorial_single_screen>();
        /// <summary>
        /// Holds one panel per page, indexed by page number, and gives addDetailImage the container
        /// for the current page.
        /// </summary>
        private List<FrameLayout> _lstPagePanel = new List<FrameLayout>();

        private bool _swipeEnabled;
        private GestureDetector _gestureDetector;

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.lTutorialFragment, container, false);

            svTutorial = view.FindViewById<tutorialScrollView>(Resource.Id.svTutorial);
            pnlTutorial = view.FindViewById<LinearLayout>(Resource.Id.pnlTutorial);
            pnlIndietro = view.FindViewById<RelativeLayout>(Resource.Id.pnlIndietro);
            txtAvanti = view.FindViewById<TextView>(Resource.Id.txtAvanti);
            txtPage = view.FindViewById<TextView>(Resource.Id.txtPage);
            btnIndietro = view.FindViewById<Button>(Resource.Id.btnIndietro);
            btnAvanti = view.FindViewById<Button>(Resource.Id.btnAvanti);

            // Every inflate gives new views, so the handlers are attached to them each time.
            // With swipe on, every touch goes through the gesture detector and the scroll view
            // never scrolls by finger; otherwise tutorialTouchListener handles touches.
            if (_swipeEnabled)
            {
                _gestureDetector = new GestureDetector(Activity, this);
                view.SetOnTouchListener(this);

                // The scroll view gets the same listener as the root, so touches on it reach the
                // gesture detector directly.
                svTutorial.SetOnTouchListener(this);
            }
            else
                svTutorial.SetOnTouchListener(new tutorialTouchListener());

            // When a scroll finishes, each page panel drops every child after its first, leaving
            // at most one view per panel, and then the labels are refreshed.
            svTutorial.onScrollEnded += delegate
            {
                foreach (FrameLayout fl in _lstPagePanel)
                    if (fl.ChildCount > 1)
                        fl.RemoveViews(1, fl.ChildCount - 1);

                SetTutorialLabel();
            };

            btnAvanti.Click += delegate
            {
                _tutorial.Avanti(false);
            };
            btnIndietro.Click += delegate
            {
                _tutorial.Indietro();
            };

            // The back panel starts hidden. SetTutorialLabel below sets it from the current image
            // index anyway.
            pnlIndietro.Visibility = ViewStates.Gone;

            Android.Views.Display display = Activity.WindowManager.DefaultDisplay;
            Android.Graphics.Point size = new Android.Graphics.Point();

            // Display.GetSize is used when isHoneycomb() is true; otherwise the Width and Height
            // properties are read.
            if (CompatibilityManager.isHoneycomb())
            {
                display.GetSize(size);
            }
            else
            {
                size.X = display.Width;
                size.Y = display.Height;
            }

            _imageWidth = size.X;


            LinearLayout.LayoutParams panelSpacerParams = new LinearLayout.LayoutParams(_imageWidth, LinearLayout.LayoutParams.MatchParent);

            // A view created again gets new panels and screens in place of the old ones.
            _lstPagePanel.Clear();
            _lstScreenView.Clear();

            int pageIdx = 0;
            foreach (List<cTutorialItem> lstPageImages in _lstImages)
            {
                bool firstScreen = true;

                FrameLayout pagePanel = new FrameLayout(Activity);
                // Each panel needs an id so a fragment transaction can find it as a container.
                // Pages get 9000, 9001 and so on, and these must not clash with other ids in the
                // hierarchy.
                pagePanel.Id = 9000 + pageIdx;
                // All panels share one LayoutParams sized to the display width, so the row is the
                // page count times that width. For example, three pages on a 1080 px display make
                // a 3240 px row.
                pagePanel.LayoutParameters = panelSpacerParams;

                pnlTutorial.AddView(pagePanel);
                _lstPagePanel.Add(pagePanel);
                foreach (cTutorialItem descImage in lstPageImages)
                {
                    // A screen fragment is created for every image up front, so later swaps reuse
                    // these instances.
                    vTutorial_single_screen currView = new vTutorial_single_screen();
                    currView.SetScreen(descImage.Titolo, descImage.Sottotitolo, descImage.Immagine);

                    _lstScreenView.Add(currView);

                    // Only the first image of each page is attached now, in place of any screen an
                    // earlier view left in the panel; the others are swapped in later by
                    // addDetailImage.
                    if (firstScreen)
                    {
                        ChildFragmentManager.BeginTransaction()
                            .Replace(pagePanel.Id, currView)
                            .Commit();
                        firstScreen = false;
                    }
                }

                pageIdx++;
            }

            // The image shown before the view was created again comes back on its page.
            if (_tutorial.IdxCurrentImage > 0)
                addDetailImage(_tutorial.IdxCurrentImage, false);

            SetTutorialLabel();

            return view;
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            _gestureDetector.OnTouchEvent(e);

            // Returning true consumes the event whatever the detector did with it.
            return true;
        }

        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            // A horizontal fling of more than 50 px to the left moves forward, and one to the
            // right moves back. Velocity and vertical movement are ignored. For example, a fling
            // from x=400 to x=300 is 100 px left, so Avanti(true) runs; a 40 px fling does
            // nothing.
            if (e1.GetX() - e2.GetX() > 50)
                _tutorial.Avanti(true);
            else if (e2.GetX() - e1.GetX() > 50)
                _tutorial.Indietro();
            return true;
        }

        /// <summary>
        /// These remaining gesture callbacks do nothing, so OnFling is the only gesture that
        /// navigates.
        /// </summary>
        public bool OnDown(MotionEvent e) { return true; }
        public void OnLongPress(MotionEvent e) { }
        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY) { return true; }
        public void OnShowPress(MotionEvent e) { }
        public bool OnSingleTapUp(MotionEvent e) { return true; }

        private void goToPage(int aPage, int aPrevPage)
        {
            // The scroll is one display width, negative when moving back; going from page 2 to
            // page 1 on a 1080 px display scrolls by -1080. Only the direction depends on the page
            // numbers, so a jump of several pages still scrolls one width.
            int scrollX = _imageWidth;

            if (aPrevPage > aPage)
                scrollX = -scrollX;

            // The screen for the current image index is placed into the current page's panel, with
            // a fade, before the scroll starts.
            addDetailImage(_tutorial.IdxCurrentImage, true);
            svTutorial.CustomSmoothScrollBy(scrollX, 0);

            SetTutorialLabel();
        }

        private void addDetailImage(int aIdxImage, bool aFirstImage)
        {
            // The panel comes from the view model's current page, not from aIdxImage, so the two
            // indexes must refer to the same page when this runs.
            FrameLayout imageLayout = _lstPagePanel[_tutorial.IdxCurrentPage];
            vTutorial_single_screen currView = _lstScreenView[aIdxImage];

            // Replace removes whatever screen fragment the panel held and adds this one. The
            // instance stays in _lstScreenView, so it can be shown again later.
            ChildFragmentManager.BeginTransaction()
                .Replace(imageLayout.Id, currView)
                .Commit();

            // Only callers passing true get the fade. OnCreateView restores the current image with
            // false, so a recreated view shows it without animation.
            if (aFirstImage)
            {
                Android.Views.Animations.Animation fadeIn = AnimationUtils.LoadAnimation(Activity, Resource.Animation.fadein);
                imageLayout.StartAnimation(fadeIn);
            }

            SetTutorialLabel();
        }

        private void SetTutorialLabel()
        {
            // The counter is 1-based over pages; page index 0 of 4 shows "1 / 4".
            txtPage.Text = (_tutorial.IdxCurrentPage + 1).ToString() + " / " + _lstImages.Count.ToString();

            // The next label reads FINE on the last image over all pages and AVANTI otherwise; for
            // example, with 5 images in all, index 4 shows FINE.
            if (_tutorial.IdxCurrentImage == _tutorial.TotalImagesCount - 1)
                txtAvanti.Text = "FINE";
            else
                txtAvanti.Text = "AVANTI";

            // The back panel is hidden only on the very first image, index 0.
            if (_tutorial.IdxCurrentImage == 0)
                pnlIndietro.Visibility = ViewStates.Gone;
            else
                pnlIndietro.Visibility = ViewStates.Visible;
        }
    }

    /// <summary>
    /// Represents a single tutorial screen. SetScreen stores a title, a subtitle and a drawable
    /// name before the fragment is shown, and OnCreateView fills the inflated views from them.
    /// </summary>
    public class vTutorial_single_screen : oBaseFragmentSherlock
    {
        public vTutorial_single_screen() { }

        private TextView txtTitolo;
        private TextView txtSottotitolo;
        private ImageView imgPhone;

        private string _titolo;
        private string _sottotitolo;
        private string _immagine;

        public override Android.Views.View OnCreateView(Android.Views.LayoutInflater inflater, Android.Views.ViewGroup container, Android.OS.Bundle savedInstanceState)
        {
            View view = inflater.Inflate(Resource.Layout.lTutorial_single_screen, container, false);

            txtTitolo = view.FindViewById<TextView>(Resource.Id.txtTitolo);
            txtSottotitolo = view.FindViewById<TextView>(Resource.Id.txtSottotitolo);
            imgPhone = view.FindViewById<ImageView>(Resource.Id.imgPhone);

            txtTitolo.Text = _titolo;
            txtSottotitolo.Text = _sottotitolo;
            // The image is looked up by drawable resource name in the app's package; GetIdentifier
            // returns 0 for an unknown name.
            int resourceId = Resources.GetIdentifier(_immagine, "drawable", Activity.PackageName);
            imgPhone.SetImageResource(resourceId);

            return view;
        }

        /// <summary>
        /// The values must be set before the view is created. They live only in plain fields, not
        /// in the fragment's arguments.
        /// </summary>
        public void SetScreen(string aTitolo, string aSottotitolo, string aImmagine)
        {
            _titolo = aTitolo;
            _sottotitolo = aSottotitolo;
            _immagine = aImmagine;
        }
    }
}
