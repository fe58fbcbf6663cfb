// Stand-in for the ViewPagerIndicator library (DK.Ostebaronen.Droid.ViewPagerIndicator): not the real library; see README.
using System.Text;
using Android.Content;
using Android.Util;
using AndroidX.ViewPager.Widget;
using DK.Ostebaronen.Droid.ViewPagerIndicator.Interfaces;

namespace DK.Ostebaronen.Droid.ViewPagerIndicator
{
    // A row of tabs, one per page of the pager it is set on: the adapter's title and, for an
    // IIconPageAdapter, its icon. Touching a tab makes that page the pager's current one.
    public partial class TabPageIndicator : Android.Widget.HorizontalScrollView, IPageIndicator
    {
        ViewPager _viewPager;

        public TabPageIndicator(Context context) : base(context) { }
        public TabPageIndicator(Context context, IAttributeSet attrs) : base(context, attrs) { }

        public void SetViewPager(ViewPager view)
        {
            if (view.Adapter == null)
                throw new System.InvalidOperationException("ViewPager does not have adapter instance.");
            _viewPager = view;
        }

        public int TabCount => _viewPager?.Adapter?.Count ?? 0;

        public void SetCurrentItem(int item)
        {
            if (_viewPager == null)
                throw new System.InvalidOperationException("ViewPager has not been bound.");
            _viewPager.CurrentItem = item;
        }

        public override void RenderExtra(StringBuilder sb, string indent)
        {
            if (_viewPager == null || _viewPager.Adapter == null) return;
            var adapter = _viewPager.Adapter;
            for (int i = 0; i < adapter.Count; i++)
            {
                sb.Append(indent).Append(i == _viewPager.CurrentItem ? "> " : "  ").Append("tab ").Append(i).Append(": ");
                sb.Append(adapter.GetPageTitleFormatted(i)?.ToString() ?? "");
                if (adapter is IIconPageAdapter iconAdapter)
                {
                    int iconId = iconAdapter.GetIconResId(i);
                    if (iconId != 0) sb.Append(" [").Append(Android.Host.Device.DrawableName(iconId)).Append(']');
                }
                sb.AppendLine();
            }
        }
    }
}
