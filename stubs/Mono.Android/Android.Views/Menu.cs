// Stand-in for the options menu: items with ids and titles that the host can list and pick.
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public partial interface IMenu : Android.Runtime.IJavaObject
    {
        IMenuItem Add(string title);
        IMenuItem Add(int groupId, int itemId, int order, string title);
        IMenuItem FindItem(int id);
        int Size();
        IMenuItem GetItem(int index);
        void Clear();
    }

    public partial interface IMenuItem : Android.Runtime.IJavaObject
    {
        int ItemId { get; }
        string TitleFormatted { get; }
        IMenuItem SetVisible(bool visible);
        IMenuItem SetEnabled(bool enabled);
        bool IsVisible { get; }
    }

    public partial class HostMenu : Java.Lang.Object, IMenu
    {
        public readonly List<HostMenuItem> Items = new List<HostMenuItem>();
        public IMenuItem Add(string title) => Add(0, 0, Items.Count, title);
        public IMenuItem Add(int groupId, int itemId, int order, string title)
        {
            var item = new HostMenuItem(itemId, title);
            Items.Add(item);
            return item;
        }
        public IMenuItem FindItem(int id) => Items.Find(i => i.ItemId == id);
        public int Size() => Items.Count;
        public IMenuItem GetItem(int index) => Items[index];
        public void Clear() => Items.Clear();
    }

    public partial class HostMenuItem : Java.Lang.Object, IMenuItem
    {
        public HostMenuItem(int id, string title) { ItemId = id; TitleFormatted = title; }
        public int ItemId { get; }
        public string TitleFormatted { get; set; }
        public bool IsVisible { get; private set; } = true;
        public bool IsEnabled { get; private set; } = true;
        public IMenuItem SetVisible(bool visible) { IsVisible = visible; return this; }
        public IMenuItem SetEnabled(bool enabled) { IsEnabled = enabled; return this; }
    }

    public partial class MenuInflater : Java.Lang.Object
    {
        public MenuInflater(Context context) { }
        public void Inflate(int menuRes, IMenu menu) { }
    }
}
