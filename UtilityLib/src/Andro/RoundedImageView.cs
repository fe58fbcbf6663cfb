using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.IO;


namespace UtilityLib.Andro
{
    /// <summary>
    /// Rounded image view.
    /// </summary>
    public class RoundedImageView: ImageView
    {
        public RoundedImageView(Context context): base(context)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="RoundedImageView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributes.</param>
        public RoundedImageView(Context context, IAttributeSet attrs): base(context, attrs)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="RoundedImageView"/> class.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributes.</param>
        /// <param name="defStyle">Def style.</param>
        public RoundedImageView(Context context, IAttributeSet attrs, int defStyle): base(context, attrs, defStyle)
        {
        }

        /// <summary>
        /// On draw the specified canvas.
        /// </summary>
        /// <param name="canvas">Canvas.</param>
        protected override void OnDraw(Canvas canvas)
        {
            // Clipping to a rounded rectangle can throw on some canvases; then the image is drawn
            // unclipped instead of failing.
            try
            {
                // Radius is in raw pixels, not dp, so the corners look smaller on denser screens.
                float cornerRadius = 20f;
                Android.Graphics.Path clipPath = new Android.Graphics.Path();


                RectF rect = new RectF(0, 0, this.Width, this.Height);
                clipPath.AddRoundRect(rect, cornerRadius, cornerRadius, Android.Graphics.Path.Direction.Cw);
                canvas.ClipPath(clipPath);
            }
            catch { }


            base.OnDraw(canvas);
        }
    }

    /// <summary>
    /// Scales the image to fill the view width with the top edge fixed, so any extra height is cut
    /// off at the bottom.
    /// </summary>
    public class BottomCropImage : ImageView
    {
        public BottomCropImage(Context context) : base(context)
        {
            Setup();
        }

        public BottomCropImage(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            Setup();
        }

        public BottomCropImage(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            Setup();
        }

        /// <summary>
        /// Setups this instance.
        /// </summary>
        private void Setup()
        {
            // Matrix scale type is needed, otherwise the ImageMatrix set in SetFrame is ignored.
            SetScaleType(ImageView.ScaleType.Matrix);
        }

        /// <summary>
        /// Scales the image to the view width and then sets the frame.
        /// </summary>
        /// <returns><c>true</c>, if frame was set, <c>false</c> otherwise.</returns>
        /// <param name="l">Left.</param>
        /// <param name="t">Top.</param>
        /// <param name="r">Right.</param>
        /// <param name="b">Bottom.</param>
        protected override bool SetFrame(int l, int t, int r, int b)
        {
            // With no image yet there is nothing to scale.
            if (Drawable == null)
                return base.SetFrame(l, t, r, b);
            Matrix matrix = ImageMatrix;
            // Uniform scale from width, e.g. a 540 px view over a 1080 px drawable gives 0.5 on
            // both axes. Needs a drawable with a nonzero intrinsic width.
            float scaleFactor = (float)Width / (float)Drawable.IntrinsicWidth;
            matrix.SetScale(scaleFactor, scaleFactor, 0, 0);
            ImageMatrix = matrix;
            return base.SetFrame(l, t, r, b);
        }

        /// <summary>
        /// Lays out the view and reapplies the frame.
        /// </summary>
        /// <param name="changed">Whether the layout changed.</param>
        /// <param name="left">Left.</param>
        /// <param name="top">Top.</param>
        /// <param name="right">Right.</param>
        /// <param name="bottom">Bottom.</param>
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            // Scale is worked out again after layout, because Width can change once the final size
            // is known.
            SetFrame(left, top, right, bottom);
        }
    }
}
