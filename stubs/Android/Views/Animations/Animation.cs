// Stand-in for the Android platform (Android.Views.Animations): not the real SDK; see README.
using Android.Content;

namespace Android.Views.Animations
{
    // Animations are not played; a loaded animation keeps its resource name.
    public partial class Animation : Java.Lang.Object
    {
        public Animation(string name) { Name = name; }

        public string Name { get; private set; }
    }

    public static partial class AnimationUtils
    {
        public static Animation LoadAnimation(Context context, int id) =>
            new Animation(Android.Content.Res.ResourceTable.NameOf(id) ?? id.ToString());
    }
}
