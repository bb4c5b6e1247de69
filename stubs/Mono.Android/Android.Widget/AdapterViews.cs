// Stand-in for Android's adapters and the views that show them (AdapterView, ListView, GridView, Spinner).
// An adapter view builds its rows with the adapter's GetView when it is looked at after the adapter was set or
// changed (Android does it at layout), so its children are the rows; all rows count as visible here.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial interface IAdapter : Android.Runtime.IJavaObject
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        bool IsEmpty { get; }
        bool HasStableIds { get; }
        int ViewTypeCount { get; }
        int GetItemViewType(int position);
        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);
        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }

    public partial interface IListAdapter : IAdapter
    {
        bool AreAllItemsEnabled();
        bool IsEnabled(int position);
    }

    public partial interface ISpinnerAdapter : IAdapter
    {
        View GetDropDownView(int position, View convertView, ViewGroup parent);
    }

    /// <summary>An adapter item that is not a Java object, as Xamarin hands it to Java.</summary>
    public sealed partial class AdapterItem : Java.Lang.Object
    {
        public AdapterItem(object value) { Value = value; }
        public object Value { get; }
        public override string ToString() => Value?.ToString() ?? "";
        internal static Java.Lang.Object Wrap(object value) => value == null ? null : value as Java.Lang.Object ?? new AdapterItem(value);
    }

    public abstract partial class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        public BaseAdapter() { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual View GetDropDownView(int position, View convertView, ViewGroup parent) => GetView(position, convertView, parent);
        public virtual bool IsEmpty => Count == 0;
        public virtual bool HasStableIds => false;
        public virtual int ViewTypeCount => 1;
        public virtual int GetItemViewType(int position) => 0;
        public virtual bool AreAllItemsEnabled() => true;
        public virtual bool IsEnabled(int position) => true;

        readonly List<Android.Database.DataSetObserver> observers = new List<Android.Database.DataSetObserver>();
        /// <summary>
        /// A null or already registered observer is added without complaint here, and unregistering
        /// an unknown one is ignored, unlike Android's DataSetObservable, which throws in those
        /// cases.
        /// </summary>
        public virtual void RegisterDataSetObserver(Android.Database.DataSetObserver observer) { lock (observers) observers.Add(observer); }
        public virtual void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) { lock (observers) observers.Remove(observer); }
        /// <summary>Tells the views showing this adapter to build their rows again.</summary>
        public virtual void NotifyDataSetChanged()
        {
            Android.Database.DataSetObserver[] all;
            lock (observers) all = observers.ToArray();
            foreach (var o in all) o.OnChanged();
        }
        public virtual void NotifyDataSetInvalidated()
        {
            Android.Database.DataSetObserver[] all;
            lock (observers) all = observers.ToArray();
            foreach (var o in all) o.OnInvalidated();
        }
    }

    public abstract partial class BaseAdapter<T> : BaseAdapter
    {
        public BaseAdapter() { }
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => AdapterItem.Wrap(this[position]);
    }

    /// <summary>Rows of text: each item's ToString() in the text view of the given row layout. A list given to it
    /// is kept (not copied), so changes to it show after NotifyDataSetChanged, as on Android.</summary>
    public partial class ArrayAdapter : BaseAdapter
    {
        protected readonly Context context;
        readonly int resource;
        readonly int textViewResourceId;
        internal readonly System.Collections.IList items;
        public ArrayAdapter(Context context, int resource) : this(context, resource, 0, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : this(context, resource, textViewResourceId, new List<object>()) { }
        public ArrayAdapter(Context context, int resource, System.Collections.IList objects) : this(context, resource, 0, objects) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, System.Collections.IList objects)
        {
            this.context = context;
            this.resource = resource;
            this.textViewResourceId = textViewResourceId;
            items = objects;
        }
        public Context Context => context;
        public bool NotifyOnChange { get; set; } = true;
        public override int Count => items.Count;
        public override Java.Lang.Object GetItem(int position) => AdapterItem.Wrap(items[position]);
        public override long GetItemId(int position) => position;
        protected void Changed() { if (NotifyOnChange) NotifyDataSetChanged(); }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view = convertView;
            if (view == null)
            {
                // The three simple framework layouts are built here as a bare TextView with id
                // Text1, instead of being inflated from the framework's layout files as on
                // Android.
                if (resource == Android.Resource.Layout.SimpleListItem1 || resource == Android.Resource.Layout.SimpleSpinnerItem
                    || resource == Android.Resource.Layout.SimpleSpinnerDropDownItem)
                    view = new TextView(context) { Id = Android.Resource.Id.Text1 };
                else
                    view = LayoutInflater.From(context).Inflate(resource, parent, false);
            }
            var text = textViewResourceId == 0 ? view as TextView : view.FindViewById(textViewResourceId) as TextView;
            if (text == null) throw new InvalidOperationException("ArrayAdapter requires the resource ID to be a TextView");
            text.Text = items[position]?.ToString() ?? "";
            return view;
        }
    }

    public partial class ArrayAdapter<T> : ArrayAdapter
    {
        public ArrayAdapter(Context context, int resource) : base(context, resource, 0, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId) : base(context, resource, textViewResourceId, new List<T>()) { }
        public ArrayAdapter(Context context, int resource, IList<T> objects) : base(context, resource, 0, AsList(objects)) { }
        public ArrayAdapter(Context context, int resource, T[] objects) : base(context, resource, 0, new List<T>(objects)) { }
        public ArrayAdapter(Context context, int resource, int textViewResourceId, IList<T> objects) : base(context, resource, textViewResourceId, AsList(objects)) { }
        static System.Collections.IList AsList(IList<T> objects) => objects as System.Collections.IList ?? new List<T>(objects);
        public new T GetItem(int position) => (T)items[position];
        public void Add(T item) { items.Add(item); Changed(); }
        public void Insert(T item, int index) { items.Insert(index, item); Changed(); }
        public void Remove(T item) { items.Remove(item); Changed(); }
        public void Clear() { items.Clear(); Changed(); }
    }

    public abstract partial class AdapterView : ViewGroup
    {
        public const int InvalidPosition = -1;
        public const long InvalidRowId = long.MinValue;
        public AdapterView(Context context) : base(context) { observer = new Observer(this); }
        public AdapterView(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public AdapterView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context) { }

        protected override bool TakesFocusOnTap => true;
        IAdapter rawAdapter;
        readonly Observer observer;
        bool rowsDirty;
        /// <summary>The adapter, whatever its kind (for the host: Count and GetView).</summary>
        public IAdapter RawAdapter
        {
            get => rawAdapter;
            protected set
            {
                rawAdapter?.UnregisterDataSetObserver(observer);
                rawAdapter = value;
                rawAdapter?.RegisterDataSetObserver(observer);
                selectedPosition = rawAdapter != null && rawAdapter.Count > 0 && SelectsFirstItem ? 0 : InvalidPosition;
                rowsDirty = true;
                OnAdapterSet();
            }
        }
        /// <summary>Spinners select their first item when they get an adapter; lists select nothing.</summary>
        protected virtual bool SelectsFirstItem => false;
        protected virtual void OnAdapterSet() { }
        protected virtual void OnDataChanged() { }

        public int Count => rawAdapter?.Count ?? 0;
        /// <summary>
        /// Always 0 here, unlike Android, where it is the first row currently on screen.
        /// </summary>
        public int FirstVisiblePosition => 0;
        /// <summary>
        /// A position past the end gives null or InvalidRowId here; Android checks only for a
        /// negative position or a missing adapter and passes any other position to the adapter.
        /// </summary>
        public Java.Lang.Object GetItemAtPosition(int position) => position < 0 || rawAdapter == null || position >= rawAdapter.Count ? null : rawAdapter.GetItem(position);
        public long GetItemIdAtPosition(int position) => position < 0 || rawAdapter == null || position >= rawAdapter.Count ? InvalidRowId : rawAdapter.GetItemId(position);

        internal int selectedPosition = InvalidPosition;
        public virtual int SelectedItemPosition => selectedPosition;
        public virtual long SelectedItemId => GetItemIdAtPosition(selectedPosition);
        public virtual Java.Lang.Object SelectedItem => GetItemAtPosition(selectedPosition);
        public virtual void SetSelection(int position)
        {
            if (position < 0 || position >= Count) return;
            selectedPosition = position;
        }

        public event EventHandler<ItemClickEventArgs> ItemClick;
        public event EventHandler<ItemLongClickEventArgs> ItemLongClick;
        public event EventHandler<ItemSelectedEventArgs> ItemSelected;
        public event EventHandler<NothingSelectedEventArgs> NothingSelected;
        public IOnItemClickListener OnItemClickListener { get; set; }
        public IOnItemLongClickListener OnItemLongClickListener { get; set; }
        public IOnItemSelectedListener OnItemSelectedListener { get; set; }
        public void SetOnItemClickListener(IOnItemClickListener l) => OnItemClickListener = l;
        public void SetOnItemLongClickListener(IOnItemLongClickListener l) => OnItemLongClickListener = l;
        public void SetOnItemSelectedListener(IOnItemSelectedListener l) => OnItemSelectedListener = l;

        /// <summary>A row tapped: the item click listener and ItemClick handlers; true if there were any.</summary>
        public virtual bool PerformItemClick(View view, int position, long id)
        {
            if (OnItemClickListener == null && ItemClick == null) return false;
            OnItemClickListener?.OnItemClick(this, view, position, id);
            ItemClick?.Invoke(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }
        /// <summary>The row at a position tapped (as the host picks a row).</summary>
        public bool PerformItemClick(int position) => PerformItemClick(GetChildAt(position), position, GetItemIdAtPosition(position));
        /// <summary>A row held down: the long-click listener and ItemLongClick handlers; true if handled.</summary>
        public virtual bool PerformItemLongClick(View view, int position, long id)
        {
            bool handled = false;
            if (OnItemLongClickListener != null) handled = OnItemLongClickListener.OnItemLongClick(this, view, position, id);
            if (ItemLongClick != null)
            {
                var e = new ItemLongClickEventArgs(true, this, view, position, id);
                ItemLongClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }
        public bool PerformItemLongClick(int position) => PerformItemLongClick(GetChildAt(position), position, GetItemIdAtPosition(position));

        /// <summary>Tells the selection listeners about the selected item (a spinner's pick).</summary>
        protected void FireSelection()
        {
            if (selectedPosition == InvalidPosition)
            {
                OnItemSelectedListener?.OnNothingSelected(this);
                NothingSelected?.Invoke(this, new NothingSelectedEventArgs(this));
                return;
            }
            var view = GetChildAt(selectedPosition);
            long id = GetItemIdAtPosition(selectedPosition);
            OnItemSelectedListener?.OnItemSelected(this, view, selectedPosition, id);
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, view, selectedPosition, id));
        }

        /// <summary>Builds the rows again from the adapter if it was set or changed since they were built.</summary>
        protected override void EnsureChildren()
        {
            if (!rowsDirty) return;
            rowsDirty = false;
            var old = new List<View>();
            for (int i = 0; i < ChildCountRaw; i++) old.Add(GetChildAtRaw(i));
            RemoveAllViews();
            int n = rawAdapter?.Count ?? 0;
            for (int i = 0; i < n; i++)
            {
                // A row is offered back as convertView only to the same position and only when its
                // view type is 0, and all rows are built at once; Android builds just the rows on
                // screen and recycles rows of a matching type to any position.
                var convert = i < old.Count && rawAdapter.GetItemViewType(i) == 0 ? old[i] : null;
                var row = rawAdapter.GetView(i, convert, this);
                if (row != null) AddView(row);
            }
            OnRowsBuilt();
        }
        protected virtual void OnRowsBuilt() { }

        sealed class Observer : Android.Database.DataSetObserver
        {
            readonly AdapterView owner;
            public Observer(AdapterView owner) { this.owner = owner; }
            public override void OnChanged() => owner.Changed();
            /// <summary>
            /// Invalidation is treated like a change here and the rows are rebuilt; Android instead
            /// sets the view's item count to 0 and clears the selection.
            /// </summary>
            public override void OnInvalidated() => owner.Changed();
        }
        void Changed()
        {
            rowsDirty = true;
            int n = Count;
            if (selectedPosition >= n) selectedPosition = n > 0 && SelectsFirstItem ? n - 1 : InvalidPosition;
            else if (selectedPosition == InvalidPosition && n > 0 && SelectsFirstItem) selectedPosition = 0;
            OnDataChanged();
        }

        public partial class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id = 0) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public partial class ItemLongClickEventArgs : EventArgs
        {
            public ItemLongClickEventArgs(bool handled, AdapterView parent, View view, int position, long id) { Handled = handled; Parent = parent; View = view; Position = position; Id = id; }
            public bool Handled { get; set; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public partial class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
        public partial class NothingSelectedEventArgs : EventArgs
        {
            public NothingSelectedEventArgs(AdapterView parent) { Parent = parent; }
            public AdapterView Parent { get; }
        }
        public partial interface IOnItemClickListener : Android.Runtime.IJavaObject
        {
            void OnItemClick(AdapterView parent, View view, int position, long id);
        }
        public partial interface IOnItemLongClickListener : Android.Runtime.IJavaObject
        {
            bool OnItemLongClick(AdapterView parent, View view, int position, long id);
        }
        public partial interface IOnItemSelectedListener : Android.Runtime.IJavaObject
        {
            void OnItemSelected(AdapterView parent, View view, int position, long id);
            void OnNothingSelected(AdapterView parent);
        }
    }

    public abstract partial class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        public AdapterView(Context context) : base(context) { }
        public AdapterView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public AdapterView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        public virtual T Adapter { get => (T)RawAdapter; set => RawAdapter = value; }
    }

    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }

    public abstract partial class AbsListView : AdapterView<IListAdapter>
    {
        public AbsListView(Context context) : base(context) { }
        public AbsListView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public AbsListView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }

        /// <summary>The stand-in screen has no row geometry, so no point falls on a row.</summary>
        public int PointToPosition(int x, int y) => AdapterView.InvalidPosition;

        IOnScrollListener scrollListener;
        public void SetOnScrollListener(IOnScrollListener l) { scrollListener = l; TellScroll(); }
        public event EventHandler<ScrollEventArgs> Scroll;
        /// <summary>Every row is on the stand-in screen, so the list is always scrolled to its top.</summary>
        void TellScroll()
        {
            // Only OnScroll is ever called here; OnScrollStateChanged never is, whereas Android
            // calls it as touch scrolls and flings start and stop.
            int n = Count;
            scrollListener?.OnScroll(this, 0, n, n);
            Scroll?.Invoke(this, new ScrollEventArgs(this, 0, n, n));
        }
        protected override void OnRowsBuilt() => TellScroll();
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent);

        public int DividerHeight { get; set; }
        public int SelectorResource { get; private set; }
        public void SetSelector(int resID) => SelectorResource = resID;
        /// <summary>
        /// SetSelector with a drawable and SmoothScrollToPosition do nothing in this stub, unlike
        /// Android, which sets the row highlight and scrolls the list.
        /// </summary>
        public void SetSelector(Android.Graphics.Drawables.Drawable sel) { }
        public void SmoothScrollToPosition(int position) { }
        /// <summary>
        /// The y offset is ignored here; Android places the chosen row y pixels below the list's
        /// top.
        /// </summary>
        public void SetSelectionFromTop(int position, int y) => SetSelection(position);

        public partial interface IOnScrollListener : Android.Runtime.IJavaObject
        {
            void OnScroll(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount);
            void OnScrollStateChanged(AbsListView view, ScrollState scrollState);
        }
        public partial class ScrollEventArgs : EventArgs
        {
            public ScrollEventArgs(AbsListView view, int firstVisibleItem, int visibleItemCount, int totalItemCount)
            { View = view; FirstVisibleItem = firstVisibleItem; VisibleItemCount = visibleItemCount; TotalItemCount = totalItemCount; }
            public AbsListView View { get; }
            public int FirstVisibleItem { get; }
            public int VisibleItemCount { get; }
            public int TotalItemCount { get; }
        }
        public new partial class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }

    public partial class ListView : AbsListView
    {
        public ListView(Context context) : base(context) { }
        public ListView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ListView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        public bool ItemsCanFocus { get; set; }
        readonly List<View> headers = new List<View>();
        public int HeaderViewsCount => headers.Count;
        public IReadOnlyList<View> HeaderViews => headers;
        /// <summary>
        /// Headers are only kept in this list here: they are not rows and do not shift positions or
        /// Count, unlike Android, which wraps the adapter so that headers take the first positions.
        /// </summary>
        public void AddHeaderView(View v) => headers.Add(v);
        public void AddHeaderView(View v, Java.Lang.Object data, bool isSelectable) => headers.Add(v);
    }

    public partial class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public GridView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        /// <summary>
        /// Does nothing here; Android uses the width to size the grid's columns.
        /// </summary>
        public void SetColumnWidth(int width) { }
    }


    public abstract partial class AbsSpinner : AdapterView<ISpinnerAdapter>
    {
        public AbsSpinner(Context context) : base(context) { }
        public AbsSpinner(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        protected override bool SelectsFirstItem => true;
        /// <summary>A spinner tells its listeners of a new selection after the current work on the UI thread (at
        /// its next layout, as Android does), once for the position it then has; so also of the first item once
        /// it has an adapter.</summary>
        int reportedPosition = InvalidPosition;
        bool checkPosted;
        void PostSelectionCheck()
        {
            if (checkPosted) return;
            checkPosted = true;
            Android.App.Host.RunOnUiThread(() =>
            {
                checkPosted = false;
                // Only the position is compared here; Android also reports a selection when the
                // selected row id changes at the same position.
                if (selectedPosition == reportedPosition) return;
                reportedPosition = selectedPosition;
                FireSelection();
            });
        }
        protected override void OnAdapterSet() => PostSelectionCheck();
        protected override void OnDataChanged() => PostSelectionCheck();
        public override void SetSelection(int position)
        {
            if (position < 0 || position >= Count) return;
            selectedPosition = position;
            PostSelectionCheck();
        }
        public void SetSelection(int position, bool animate) => SetSelection(position);
    }

    public partial class Spinner : AbsSpinner
    {
        public Spinner(Context context) : base(context) { }
        public Spinner(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public string Prompt { get; set; }
        /// <summary>A row of the drop-down picked (as the host picks one): it becomes the selection.</summary>
        public override bool PerformItemClick(View view, int position, long id)
        {
            // Item click listeners and ItemClick handlers are never called for a spinner here;
            // Android's Spinner throws when an item click listener is set on it.
            SetSelection(position);
            return true;
        }
    }
}
