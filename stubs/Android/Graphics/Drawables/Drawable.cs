// Stand-in for the Android platform (Android.Graphics.Drawables): not the real SDK; see README.
namespace Android.Graphics.Drawables
{
    public partial class Drawable : Java.Lang.Object
    {
        // Resource name the drawable was loaded from, if any (for the screen text).
        internal string Name { get; set; }

        public virtual int IntrinsicWidth => -1;

        // Each drawable here keeps its own state, so it is already mutable.
        public virtual Drawable Mutate() => this;

        // Colour shown on the screen text for a background, or null.
        internal virtual Color? ShownColor => null;
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color) { Color = color; }

        public Color Color { get; set; }

        internal override Color? ShownColor => Color;
    }

    // A <shape> drawable: its solid colour can be changed; stroke and corners are accepted.
    public partial class GradientDrawable : Drawable
    {
        public GradientDrawable() { }

        internal Color? SolidColor { get; set; }

        public void SetColor(int argb) => SolidColor = new Color(argb);
        public void SetStroke(int width, int color) { }
        public void SetCornerRadius(float radius) { }

        internal override Color? ShownColor => SolidColor;
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }

        public Bitmap Bitmap { get; private set; }

        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
    }
}
