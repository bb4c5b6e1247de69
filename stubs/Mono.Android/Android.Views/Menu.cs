// Stand-in for the options menu: items with ids and titles that the host can list and pick.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public partial interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int titleRes);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        ISubMenu AddSubMenu(string title);
        ISubMenu AddSubMenu(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        int Size();
        IMenuItem GetItem(int index);
        void Clear();
    }

    public partial interface ISubMenu : IMenu
    {
        IMenuItem Item { get; }
        ISubMenu SetIcon(int iconRes);
    }

    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        int GroupId { get; }
        int Order { get; }
        string TitleFormatted { get; }
        IMenuItem SetTitle(string title);
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        IMenuItem SetIcon(int iconRes);
        IMenuItem SetChecked(bool isChecked);
        bool IsVisible { get; }
        bool IsEnabled { get; }
        bool IsChecked { get; }
        bool HasSubMenu { get; }
        ISubMenu SubMenu { get; }
    }


    public partial class HostMenu : Java.Lang.Object, IMenu
    {
        public readonly List<HostMenuItem> Items = new List<HostMenuItem>();
        public IMenuItem Add(string title) => Add(0, 0, 0, title);
        public IMenuItem Add(int titleRes) => Add(0, 0, 0, Android.App.Host.ApplicationContext.GetString(titleRes));
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new HostMenuItem(itemId, title) { GroupId = groupId, Order = order };
            // Items are kept in order of their order number, as Android sorts them.
            int at = Items.FindIndex(i => i.Order > order);
            if (at < 0) Items.Add(item); else Items.Insert(at, item);
            return item;
        }
        public ISubMenu AddSubMenu(string title) => AddSubMenu(0, 0, 0, title);
        /// <summary>An item that opens a sub-menu; picking it still goes to the menu's click handlers first.</summary>
        public ISubMenu AddSubMenu(int groupId, int itemId, int order, string title)
        {
            var item = (HostMenuItem)Add(groupId, itemId, order, title);
            var sub = new HostSubMenu(item);
            item.SubMenu = sub;
            return sub;
        }
        public IMenuItem FindItem(int id)
        {
            foreach (var i in Items)
            {
                if (i.ItemId == id) return i;
                var inner = i.SubMenu?.FindItem(id);
                if (inner != null) return inner;
            }
            return null;
        }
        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        public void Clear() => Items.Clear();
    }

    public partial class HostSubMenu : HostMenu, ISubMenu
    {
        public HostSubMenu(HostMenuItem item) { Item = item; }
        public IMenuItem Item { get; }
        public ISubMenu SetIcon(int iconRes) { Item.SetIcon(iconRes); return this; }
    }

    public partial class HostMenuItem : Java.Lang.Object, IMenuItem
    {
        public HostMenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
        public int ItemId { get; }
        public int GroupId { get; set; }
        public int Order { get; set; }
        public string TitleFormatted { get; set; }
        public string Title => TitleFormatted;
        public int IconResource { get; private set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public bool IsChecked { get; private set; }
        public bool HasSubMenu => SubMenu != null;
        public ISubMenu SubMenu { get; internal set; }
        public IMenuItem SetTitle(string title) { TitleFormatted = title; return this; }
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
        public IMenuItem SetIcon(int iconRes) { IconResource = iconRes; return this; }
        public IMenuItem SetChecked(bool isChecked) { IsChecked = isChecked; return this; }
    }

    /// <summary>Menu resources are not kept here (no menu/*.xml in the app); the menu stays as the code builds it.</summary>
    public partial class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }
        /// <summary>
        /// Inflate adds nothing to the menu in this stub, unlike Android, which reads the menu
        /// resource and adds its items, so every item here must come from Add or AddSubMenu calls.
        /// </summary>
        public void Inflate(int menuRes, IMenu menu) { }
    }
}
