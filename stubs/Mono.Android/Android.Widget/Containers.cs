// Stand-in for Android's tab host, table layout, pickers and pop-ups: views that keep their state (current tab,
// picked date and time, menu items) so the host can show and work them.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    /// <summary>Tabs: each tab has a tag, an indicator (its title) and a content view (by id or made);
    /// only the current tab's content is visible.</summary>
    public partial class TabHost : FrameLayout
    {
        public TabHost(Context context) : base(context) { }
        /// <summary>
        /// The attributes are ignored in this stub, unlike Android, which reads the layout
        /// attributes given here.
        /// </summary>
        public TabHost(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        protected TabHost(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(Android.App.Host.ApplicationContext) { }

        readonly List<TabSpec> tabs = new List<TabSpec>();
        public IReadOnlyList<TabSpec> Tabs => tabs;
        public TabWidget TabWidget { get; private set; }
        public FrameLayout TabContentView { get; private set; }
        int currentTab = -1;
        public int CurrentTab { get => currentTab; set => SetCurrentTab(value); }
        public View CurrentView => CurrentTab >= 0 ? tabs[CurrentTab].ContentView : null;
        public event EventHandler<TabChangeEventArgs> TabChanged;
        IOnTabChangeListener tabChangeListener;
        public void SetOnTabChangedListener(IOnTabChangeListener l) => tabChangeListener = l;

        /// <summary>Finds the tab widget (@android:id/tabs) and the content frame (@android:id/tabcontent) among
        /// the children; makes them when the layout has none.</summary>
        public void Setup()
        {
            TabWidget = FindViewById(Android.Resource.Id.Tabs) as TabWidget;
            // When the layout has no tab widget or no content frame, this stub makes one, unlike
            // Android's setup, which throws.
            if (TabWidget == null) { TabWidget = new TabWidget(Context) { Id = Android.Resource.Id.Tabs }; AddView(TabWidget); }
            TabContentView = FindViewById(Android.Resource.Id.Tabcontent) as FrameLayout;
            if (TabContentView == null) { TabContentView = new FrameLayout(Context) { Id = Android.Resource.Id.Tabcontent }; AddView(TabContentView); }
        }

        public TabSpec NewTabSpec(string tag) => new TabSpec(this, tag);

        public void AddTab(TabSpec spec)
        {
            // A spec with no indicator gets a plain title view here, and a spec with no content is
            // kept with a null content view, unlike Android, which throws in both cases.
            if (TabWidget == null) throw new Java.Lang.Exception("Your TabHost must have a TabWidget whose id attribute is 'android.R.id.tabs'");
            var indicator = spec.IndicatorView;
            if (indicator == null)
            {
                var layout = new LinearLayout(Context) { Orientation = Orientation.Vertical };
                layout.AddView(new TextView(Context) { Id = Android.Resource.Id.Title, Text = spec.Label ?? "" });
                indicator = layout;
            }
            int index = tabs.Count;
            indicator.Click += (s, e) => SetCurrentTab(index);
            TabWidget.AddView(indicator);
            // Content by id is looked up among all of the host's views and may stay null, unlike
            // Android, which looks only in the content frame and throws when the id is not found.
            if (spec.ContentId != 0) spec.ContentView = FindViewById(spec.ContentId);
            else if (spec.ContentFactory != null)
            {
                spec.ContentView = spec.ContentFactory.CreateTabContent(spec.Tag);
                TabContentView.AddView(spec.ContentView);
            }
            tabs.Add(spec);
            if (spec.ContentView != null) spec.ContentView.Visibility = ViewStates.Gone;
            if (currentTab == -1) SetCurrentTab(0);
        }

        public void SetCurrentTab(int index)
        {
            if (index < 0 || index >= tabs.Count || index == currentTab) return;
            if (currentTab >= 0 && tabs[currentTab].ContentView != null) tabs[currentTab].ContentView.Visibility = ViewStates.Gone;
            currentTab = index;
            if (tabs[index].ContentView != null) tabs[index].ContentView.Visibility = ViewStates.Visible;
            TabWidget.SelectedTab = index;
            tabChangeListener?.OnTabChanged(tabs[index].Tag);
            TabChanged?.Invoke(this, new TabChangeEventArgs(tabs[index].Tag));
        }
        public virtual void OnTouchModeChanged(bool isInTouchMode) { }

        public partial class TabSpec : Java.Lang.Object
        {
            readonly TabHost host;
            internal TabSpec(TabHost host, string tag) { this.host = host; Tag = tag; }
            public string Tag { get; }
            public string Label { get; private set; }
            public View IndicatorView { get; private set; }
            public int ContentId { get; private set; }
            public View ContentView { get; internal set; }
            internal ITabContentFactory ContentFactory;
            public TabSpec SetIndicator(string label) { Label = label; return this; }
            /// <summary>
            /// The icon is dropped in this stub, unlike Android, which shows it in the indicator.
            /// </summary>
            public TabSpec SetIndicator(string label, Android.Graphics.Drawables.Drawable icon) { Label = label; return this; }
            public TabSpec SetIndicator(View view) { IndicatorView = view; return this; }
            public TabSpec SetContent(int viewId) { ContentId = viewId; return this; }
            public TabSpec SetContent(ITabContentFactory contentFactory) { ContentFactory = contentFactory; return this; }
        }
        public partial class TabChangeEventArgs : EventArgs
        {
            public TabChangeEventArgs(string tabId) { TabId = tabId; }
            public string TabId { get; }
        }
        public partial interface IOnTabChangeListener : Android.Runtime.IJavaObject { void OnTabChanged(string tabId); }
        public partial interface ITabContentFactory : Android.Runtime.IJavaObject { View CreateTabContent(string tag); }
    }

    /// <summary>The row of tab indicators of a TabHost.</summary>
    public partial class TabWidget : LinearLayout
    {
        public TabWidget(Context context) : base(context) { }
        public TabWidget(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        int selectedTab;
        /// <summary>The current tab: its indicator is selected, the one before it no longer.</summary>
        public int SelectedTab
        {
            get => selectedTab;
            internal set { if (GetChildAt(selectedTab) is View old) old.Selected = false; selectedTab = value; if (GetChildAt(value) is View now) now.Selected = true; }
        }
    }

    public partial class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public TableLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { Orientation = Orientation.Vertical; }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams();
        public bool StretchAllColumns { get; set; }
        /// <summary>
        /// Columns are never stretched in this stub, and StretchAllColumns is only stored, unlike
        /// Android, which widens the chosen columns to fill the table.
        /// </summary>
        public void SetColumnStretchable(int columnIndex, bool isStretchable) { }

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams() : base(MatchParent, WrapContent) { }
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height, weight) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public partial class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context) { }
        public TableRow(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new partial class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams() : base(MatchParent, WrapContent) { }
            public LayoutParams(int column) : base(MatchParent, WrapContent) { Column = column; }
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height, weight) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public int Column { get; set; } = -1;
        }
    }

    /// <summary>A date chooser: keeps the chosen date (today at first).</summary>
    public partial class DatePicker : FrameLayout
    {
        public DatePicker(Context context) : base(context) { }
        public DatePicker(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        DateTime date = DateTime.Today;
        public bool CalendarViewShown { get; set; } = true;
        public int Year => date.Year;
        /// <summary>0-based, as Java's.</summary>
        public int Month => date.Month - 1;
        public int DayOfMonth => date.Day;
        public DateTime DateTime { get => date; set => UpdateDate(value.Year, value.Month - 1, value.Day); }
        public void UpdateDate(int year, int month, int dayOfMonth) => date = new DateTime(year, month + 1, dayOfMonth);
    }

    /// <summary>A time chooser: keeps the chosen hour and minute (now at first).</summary>
    public partial class TimePicker : FrameLayout
    {
        public TimePicker(Context context) : base(context) { var now = DateTime.Now; CurrentHour = (Java.Lang.Integer)now.Hour; CurrentMinute = (Java.Lang.Integer)now.Minute; }
        public TimePicker(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public Java.Lang.Integer CurrentHour { get; set; }
        public Java.Lang.Integer CurrentMinute { get; set; }
        public bool Is24HourView { get; private set; }
        public void SetIs24HourView(Java.Lang.Boolean is24HourView) => Is24HourView = is24HourView;
        public void SetIs24HourView(bool is24HourView) => Is24HourView = is24HourView;
    }

    /// <summary>Pop-up menu anchored at a view: items with titles; picking one fires MenuItemClick.</summary>
    public partial class PopupMenu : Java.Lang.Object
    {
        public PopupMenu(Context context, View anchor) { Context = context; Anchor = anchor; }
        /// <summary>
        /// The gravity argument is ignored here, unlike Android, which uses it to place the menu
        /// against the anchor.
        /// </summary>
        public PopupMenu(Context context, View anchor, GravityFlags gravity) : this(context, anchor) { }
        public Context Context { get; }
        public View Anchor { get; }
        public IMenu Menu { get; } = new HostMenu();
        public MenuInflater MenuInflater => new MenuInflater(Context);
        public void Inflate(int menuRes) => MenuInflater.Inflate(menuRes, Menu);
        public bool IsShowing { get; private set; }
        /// <summary>Open pop-up menus, for the host to list and pick from.</summary>
        public static readonly List<PopupMenu> Open = new List<PopupMenu>();
        /// <summary>
        /// Show draws nothing here and only adds the menu to Open, unlike Android, which opens a
        /// pop-up window at the anchor.
        /// </summary>
        public void Show() { IsShowing = true; lock (Open) { Open.Remove(this); Open.Add(this); } }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            lock (Open) Open.Remove(this);
            DismissEvent?.Invoke(this, new DismissEventArgs(this));
        }
        public event EventHandler<MenuItemClickEventArgs> MenuItemClick;
        public event EventHandler<DismissEventArgs> DismissEvent;
        IOnMenuItemClickListener listener;
        public void SetOnMenuItemClickListener(IOnMenuItemClickListener l) => listener = l;
        /// <summary>An item picked: the menu closes and the listener and MenuItemClick handlers get it.</summary>
        public bool PerformItemClick(IMenuItem item)
        {
            Dismiss();
            bool handled = listener != null && listener.OnMenuItemClick(item);
            if (MenuItemClick != null)
            {
                var e = new MenuItemClickEventArgs(true, item);
                MenuItemClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }

        public partial class MenuItemClickEventArgs : EventArgs
        {
            public MenuItemClickEventArgs(bool handled, IMenuItem item) { Handled = handled; Item = item; }
            public bool Handled { get; set; }
            public IMenuItem Item { get; }
        }
        public partial class DismissEventArgs : EventArgs
        {
            public DismissEventArgs(PopupMenu menu) { Menu = menu; }
            public PopupMenu Menu { get; }
        }
        public partial interface IOnMenuItemClickListener : Android.Runtime.IJavaObject { bool OnMenuItemClick(IMenuItem item); }
    }

    /// <summary>A floating window of views: the app names the type only (a using alias).</summary>
    public partial class PopupWindow : Java.Lang.Object
    {
    }
}
