// Stand-in for the Android platform (Android.Graphics.Drawables): not the real SDK; see README.
namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
        // Resource name the drawable was loaded from, if any (for the screen text).
        internal string Name { get; set; }

        public virtual int IntrinsicWidth => -1;

        // Colour shown on the screen text for a background, or null.
        internal virtual Color? ShownColor => null;
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }

        internal override Color? ShownColor => Color;
    }

    // A <shape> drawable: its solid colour and stroke can be changed.
    public partial class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        internal Color? SolidColor { get; set; }
        internal int StrokeWidth { get; private set; }
        internal Color StrokeColor { get; private set; }
        internal float CornerRadius { get; private set; }

        public void SetColor(int argb) => SolidColor = new Color(argb);
        public void SetStroke(int width, int color) { StrokeWidth = width; StrokeColor = new Color(color); }
        public void SetCornerRadius(float radius) => CornerRadius = radius;

        internal override Color? ShownColor => SolidColor;
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; private set; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
    }
}
