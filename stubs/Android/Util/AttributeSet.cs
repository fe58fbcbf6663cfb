// Stand-in for the Android platform (Android.Util): not the real SDK; see README.
namespace Android.Util
{
    public partial interface IAttributeSet { }
}
