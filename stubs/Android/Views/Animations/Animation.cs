// Stand-in for the Android platform (Android.Views.Animations): not the real SDK; see README.
using Android.Content;

namespace Android.Views.Animations
{
    // Animations are not played.
    public partial class Animation : Java.Lang.Object
    {
        public Animation(string name) { }
    }

    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) =>
            new Animation(Android.Content.Res.ResourceTable.NameOf(id) ?? id.ToString());
    }
}
