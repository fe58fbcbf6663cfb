// Stand-in for the Android platform (Android.Views menus): not the real SDK; see README.
using System.Collections.Generic;
using System.Linq;

namespace Android.Views
{
    public partial interface IMenu
    {
        IMenuItem Add(int groupId, int itemId, int order, string title);
        void RemoveGroup(int groupId);
    }

    public partial interface IMenuItem
    {
        int ItemId { get; }
        int GroupId { get; }
        IMenuItem SetCheckable(bool checkable);
        IMenuItem SetChecked(bool @checked);
        IMenuItem SetIcon(int iconRes);
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        internal MenuInflater() { }
    }

    // The options menu the device builds when the person opens it.
    internal sealed partial class OptionsMenu : IMenu
    {
        readonly List<OptionsMenuItem> _items = new List<OptionsMenuItem>();

        public IReadOnlyList<OptionsMenuItem> Items => _items.OrderBy(i => i.Order).ToList();

        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var lItem = new OptionsMenuItem(groupId, itemId, order, title);
            _items.Add(lItem);
            return lItem;
        }

        public void RemoveGroup(int groupId) => _items.RemoveAll(i => i.GroupId == groupId);
    }

    internal sealed partial class OptionsMenuItem : Java.Lang.Object, IMenuItem
    {
        public OptionsMenuItem(int groupId, int itemId, int order, string title)
        {
            GroupId = groupId; ItemId = itemId; Order = order; Title = title;
        }

        public int ItemId { get; }
        public int GroupId { get; }
        public int Order { get; }
        public string Title { get; }
        public bool IsCheckable { get; private set; }
        public bool IsChecked { get; private set; }
        public int IconId { get; private set; }

        public IMenuItem SetCheckable(bool checkable) { IsCheckable = checkable; return this; }
        public IMenuItem SetChecked(bool @checked) { IsChecked = @checked; return this; }
        public IMenuItem SetIcon(int iconRes) { IconId = iconRes; return this; }
    }
}
