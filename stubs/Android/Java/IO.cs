// Stand-in for the Android platform (Java.IO): not the real SDK; see README.
namespace Java.IO
{
    public partial class File : Java.Lang.Object
    {
        public File(string path) { Path = path; }
        public File(File dir, string name) { Path = System.IO.Path.Combine(dir.Path, name); }
        public File(string dir, string name) { Path = System.IO.Path.Combine(dir, name); }

        public string Path { get; }
        public string AbsolutePath => System.IO.Path.GetFullPath(Path);
        public string Name => System.IO.Path.GetFileName(Path);

        public bool Exists() => System.IO.File.Exists(Path) || System.IO.Directory.Exists(Path);
        public bool IsDirectory => System.IO.Directory.Exists(Path);
        public bool Mkdirs()
        {
            if (System.IO.Directory.Exists(Path)) return false;
            System.IO.Directory.CreateDirectory(Path);
            return true;
        }

        public override string ToString() => Path;
    }
}
