// Stand-in for the Android platform (Android.Views): not the real SDK; see README.
using System;
using Android.Content;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        public LayoutInflater(Context context) { Context = context; }

        public Context Context { get; private set; }

        /// <summary>
        /// Each call makes a new inflater, whereas Android returns the context's system inflater.
        /// </summary>
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            View lView = Android.Content.Res.LayoutReader.Read(Context, resource, root);
            if (root != null && attachToRoot)
            {
                root.AddView(lView);
                return root;
            }
            return lView;
        }
    }
}
