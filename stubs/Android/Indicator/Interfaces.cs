// Stand-in for the ViewPagerIndicator library (DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces): not the real library; see README.
namespace DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces
{
    public partial interface IIconPageAdapter
    {
        int GetIconResId(int index);
        int Count { get; }
    }

    public partial interface IPageIndicator
    {
    }
}
