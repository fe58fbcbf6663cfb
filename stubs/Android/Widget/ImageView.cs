// Stand-in for the Android platform (Android.Widget): not the real SDK; see README.
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        /// <summary>
        /// The attribute set is ignored in this stub and the next one (only the context reaches
        /// View), whereas Android applies the XML attributes, such as the image source.
        /// </summary>
        public ImageView(Context context, IAttributeSet attrs) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs, int defStyle) : base(context) { }

        public Drawable Drawable { get; private set; }
        public Matrix ImageMatrix { get; set; } = new Matrix();

        // Resource id 0 clears the image, as on Android.
        public virtual void SetImageResource(int resId)
        {
            Drawable = resId == 0 ? null : Resources.GetDrawable(resId);
        }

        public virtual void SetImageBitmap(Bitmap bm) =>
            Drawable = bm == null ? null : new BitmapDrawable(bm) { Name = "bitmap " + bm.Width + "x" + bm.Height };

        public virtual void SetImageDrawable(Drawable drawable) => Drawable = drawable;

        /// <summary>
        /// The body is empty, so unlike Android the scale type is never stored and never changes
        /// how the image is drawn.
        /// </summary>
        public void SetScaleType(ScaleType scaleType) { }

        protected virtual bool SetFrame(int l, int t, int r, int b)
        {
            Width = r - l;
            Height = b - t;
            return true;
        }

        // Name of the image shown (for the screen text).
        internal string ImageName => Drawable == null ? null : Drawable.Name ?? Drawable.GetType().Name;

        public sealed partial class ScaleType : Java.Lang.Object
        {
            ScaleType() { }

            public static ScaleType CenterCrop { get; } = new ScaleType();
            public static ScaleType CenterInside { get; } = new ScaleType();
            public static ScaleType FitCenter { get; } = new ScaleType();
            public static ScaleType FitXy { get; } = new ScaleType();
            public static ScaleType Matrix { get; } = new ScaleType();
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
