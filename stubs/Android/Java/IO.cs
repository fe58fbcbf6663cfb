// Stand-in for the Android platform (Java.IO): not the real SDK; see README.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }

        public string Path { get; }

        public override string ToString() => Path;
    }
}
