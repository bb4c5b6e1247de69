// Stand-in for Android.Views.View and ViewGroup: ids, text-free state (visibility, enabled, focus, tag),
// children and the click and key events, so that screens can be looked at and used from the host.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Views
{
    public enum LayerType { None = 0, Software = 1, Hardware = 2 }

    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public partial class View : Java.Lang.Object
    {
        public View(Context context) { Context = context; }
        public View(Context context, Android.Util.IAttributeSet attrs) : this(context) { }
        public View(Context context, Android.Util.IAttributeSet attrs, int defStyle) : this(context) { }
        /// <summary>For bindings made over a Java peer: there are no peers here, so the view belongs to the application.</summary>
        protected View(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : this(Android.App.Host.ApplicationContext) { Handle = javaReference; }

        public Context Context { get; }
        public virtual int Id { get; set; } = -1;
        ViewStates visibility = ViewStates.Visible;
        /// <summary>Making a view gone, or showing a gone one, asks for a layout pass, as on Android.</summary>
        public virtual ViewStates Visibility
        {
            get => visibility;
            set { var old = visibility; visibility = value; if (old != value && (old == ViewStates.Gone || value == ViewStates.Gone)) RequestLayout(); }
        }
        public virtual bool Enabled { get; set; } = true;
        public virtual bool Focusable { get; set; } = true;
        bool? focusableInTouchMode;
        /// <summary>Whether a tap gives the view the focus (fields and lists do; buttons do not).</summary>
        public virtual bool FocusableInTouchMode { get => focusableInTouchMode ?? TakesFocusOnTap; set => focusableInTouchMode = value; }
        protected virtual bool TakesFocusOnTap => false;
        public virtual bool Clickable { get; set; } = true;
        public virtual bool Selected { get; set; }
        public virtual bool Pressed { get; set; }
        public virtual bool IsFocused { get; internal set; }
        /// <summary>True when this view or one of its children has the focus.</summary>
        public virtual bool HasFocus => FindFocus() != null;
        public Java.Lang.Object Tag { get; set; }
        public IViewParent Parent { get; internal set; }
        public virtual ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;
        public event EventHandler<LongClickEventArgs> LongClick;
        public event EventHandler<KeyEventArgs> KeyPress;
        public event EventHandler<FocusChangeEventArgs> FocusChange;
        public event EventHandler<TouchEventArgs> Touch;

        IOnClickListener clickListener;
        IOnLongClickListener longClickListener;
        IOnKeyListener keyListener;
        IOnFocusChangeListener focusListener;
        IOnTouchListener touchListener;
        public void SetOnClickListener(IOnClickListener l) => clickListener = l;
        public void SetOnLongClickListener(IOnLongClickListener l) => longClickListener = l;
        public void SetOnKeyListener(IOnKeyListener l) => keyListener = l;
        public void SetOnFocusChangeListener(IOnFocusChangeListener l) => focusListener = l;
        public void SetOnTouchListener(IOnTouchListener l) => touchListener = l;

        public virtual View FindViewById(int id) => Id == id ? this : null;
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        /// <summary>This view or the first of its descendants whose Tag equals tag; null when none.</summary>
        public View FindViewWithTag(Java.Lang.Object tag)
        {
            if (tag == null) return null;
            if (Tag != null && Tag.Equals(tag)) return this;
            if (this is ViewGroup group)
            {
                for (int i = 0; i < group.ChildCount; i++)
                {
                    View found = group.GetChildAt(i)?.FindViewWithTag(tag);
                    if (found != null) return found;
                }
            }
            return null;
        }
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }

        /// <summary>The view in this subtree that has the focus, or null.</summary>
        public virtual View FindFocus() => IsFocused ? this : null;

        public virtual bool PerformClick()
        {
            if (!Enabled) return false;
            if (Click == null && clickListener == null) return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
        /// <summary>What a finger tap does: the focus to a view that takes it on touch, then the click.</summary>
        public virtual bool PerformTap()
        {
            if (!Enabled || Visibility != ViewStates.Visible) return false;
            if (Focusable && FocusableInTouchMode) RequestFocus();
            return PerformClick();
        }
        /// <summary>Calls the click handlers directly, as Android's callOnClick.</summary>
        public bool CallOnClick()
        {
            if (Click == null && clickListener == null) return false;
            clickListener?.OnClick(this);
            Click?.Invoke(this, EventArgs.Empty);
            return true;
        }
        public virtual bool PerformLongClick()
        {
            if (!Enabled) return false;
            bool handled = false;
            if (longClickListener != null) handled = longClickListener.OnLongClick(this);
            if (LongClick != null)
            {
                var e = new LongClickEventArgs(true);
                LongClick(this, e);
                handled |= e.Handled;
            }
            return handled;
        }
        public virtual bool RequestFocus()
        {
            if (!Focusable || Visibility != ViewStates.Visible) return false;
            if (IsFocused) return true;
            var old = RootView.FindFocus();
            old?.ClearFocus();
            IsFocused = true;
            OnFocusChanged(true);
            return true;
        }
        public bool RequestFocusFromTouch() => RequestFocus();
        public virtual void ClearFocus()
        {
            if (!IsFocused) return;
            IsFocused = false;
            OnFocusChanged(false);
        }
        void OnFocusChanged(bool hasFocus)
        {
            focusListener?.OnFocusChange(this, hasFocus);
            FocusChange?.Invoke(this, new FocusChangeEventArgs(hasFocus));
        }
        /// <summary>A key pressed while this view has the focus: its key listener and KeyPress handlers first,
        /// as Android's OnKeyListener, then the view's own OnKeyDown/OnKeyUp.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (Enabled)
            {
                bool handled = false;
                if (keyListener != null) handled = keyListener.OnKey(this, e.KeyCode, e);
                if (!handled && KeyPress != null)
                {
                    var args = new KeyEventArgs(true, e.KeyCode, e);
                    KeyPress(this, args);
                    handled = args.Handled;
                }
                if (handled) return true;
            }
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            if (touchListener != null && Enabled && touchListener.OnTouch(this, e)) return true;
            if (Touch != null)
            {
                var args = new TouchEventArgs(true, e);
                Touch(this, args);
                if (args.Handled) return true;
            }
            return OnTouchEvent(e);
        }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        protected virtual void OnDraw(Android.Graphics.Canvas canvas) { }
        /// <summary>Views are not drawn here, so the flag changes nothing.</summary>
        public void SetWillNotDraw(bool willNotDraw) { }
        /// <summary>Draws the view on the canvas. The stand-in's views have no pixels of their own (drawables are blank
        /// placeholders), so the canvas is left as it is.</summary>
        public virtual void Draw(Android.Graphics.Canvas canvas) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) { }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        public void Invalidate() { }
        public void Invalidate(int left, int top, int right, int bottom) { }
        /// <summary>Nothing is drawn on the stand-in screen, so the layer type is only kept.</summary>
        public LayerType LayerType { get; private set; }
        public void SetLayerType(LayerType layerType, Android.Graphics.Paint paint) => LayerType = layerType;
        public void PostInvalidate() { }
        public bool IsLayoutRequested { get; private set; }
        /// <summary>Marks the view and those above it for a layout pass, as Android's; the root posts the pass to the UI
        /// thread, so it runs after the change, once for all the marks made before it.</summary>
        public void RequestLayout()
        {
            IsLayoutRequested = true;
            if (Parent is View parent) { if (!parent.IsLayoutRequested) parent.RequestLayout(); }
            else Post(LayOut);
        }
        /// <summary>The layout pass over a marked view that is not gone: its marked children first, then its listeners.</summary>
        void LayOut()
        {
            if (!IsLayoutRequested || Visibility == ViewStates.Gone) return;
            IsLayoutRequested = false;
            if (this is ViewGroup g) foreach (var c in g.Children) c.LayOut();
            OnLayoutChange();
        }
        public void BringToFront() { }

        /// <summary>Backgrounds are not drawn here; the view keeps what it was given.</summary>
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public int BackgroundResource { get; private set; }
        public void SetBackgroundColor(Android.Graphics.Color color) => Background = new Android.Graphics.Drawables.ColorDrawable(color);
        /// <summary>A resource background is a blank placeholder drawable here.</summary>
        public virtual void SetBackgroundResource(int resid) { BackgroundResource = resid; Background = resid == 0 ? null : new Android.Graphics.Drawables.ColorDrawable(Android.Graphics.Color.Transparent); }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public int MinimumHeight { get; private set; }
        public void SetMinimumHeight(int h) => MinimumHeight = h;

        public bool Post(Action action) { Android.App.Host.RunOnUiThread(action); return true; }
        public bool PostDelayed(Action action, long delayMillis)
        {
            System.Threading.Tasks.Task.Delay((int)delayMillis).ContinueWith(_ => Android.App.Host.RunOnUiThread(action));
            return true;
        }

        /// <summary>Nothing is laid out on the stand-in screen: sizes are what the app set (0 otherwise).</summary>
        public virtual int Width { get; set; }
        public virtual int Height { get; set; }
        public int MeasuredWidth => Width;
        public int MeasuredHeight => Height;
        public int Left { get; set; }
        public int Top { get; set; }
        public int Right => Left + Width;
        public int Bottom => Top + Height;
        public float GetX() => Left;
        public float GetY() => Top;
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) { }
        public void GetLocationOnScreen(int[] location) { location[0] = Left; location[1] = Top; }
        public int ScrollX { get; private set; }
        public int ScrollY { get; set; }
        public virtual void ScrollTo(int x, int y) { ScrollX = x; ScrollY = y; }

        public bool DrawingCacheEnabled { get; set; }
        public Android.Graphics.Color DrawingCacheBackgroundColor { get; set; }
        bool willNotCacheDrawing;
        public bool WillNotCacheDrawing() => willNotCacheDrawing;
        public void SetWillNotCacheDrawing(bool willNotCacheDrawing) => this.willNotCacheDrawing = willNotCacheDrawing;
        public int ScrollBarSize { get; set; }
        public bool IsScrollContainer { get; set; }
        public ScrollbarStyles ScrollBarStyle { get; set; }
        /// <summary>Raised by the layout pass (RequestLayout); nothing is measured here, so views do not change place.</summary>
        public event EventHandler<LayoutChangeEventArgs> LayoutChange;
        internal void OnLayoutChange() => LayoutChange?.Invoke(this, new LayoutChangeEventArgs(Left, Top, Right, Bottom, Left, Top, Right, Bottom));
        public void BuildDrawingCache() { }
        public void DestroyDrawingCache() { }
        /// <summary>Views are not drawn here, so there is no picture of them.</summary>
        public Android.Graphics.Bitmap DrawingCache => null;

        public Android.Views.Animations.Animation Animation { get; private set; }
        /// <summary>Animations are not played: the animation ends at once.</summary>
        public void StartAnimation(Android.Views.Animations.Animation animation)
        {
            Animation = animation;
            animation?.Run();
        }
        public void ClearAnimation() => Animation = null;

        /// <summary>The window this view is attached to, for the input method manager.</summary>
        public Android.OS.IBinder WindowToken => new WindowTokenBinder(RootView);
        sealed class WindowTokenBinder : Java.Lang.Object, Android.OS.IBinder
        {
            public WindowTokenBinder(View root) { Root = root; }
            public View Root { get; }
        }

        public partial class LayoutChangeEventArgs : EventArgs
        {
            public LayoutChangeEventArgs(int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom)
            { Left = left; Top = top; Right = right; Bottom = bottom; OldLeft = oldLeft; OldTop = oldTop; OldRight = oldRight; OldBottom = oldBottom; }
            public int Left { get; } public int Top { get; } public int Right { get; } public int Bottom { get; }
            public int OldLeft { get; } public int OldTop { get; } public int OldRight { get; } public int OldBottom { get; }
        }
        public partial class LongClickEventArgs : EventArgs
        {
            public LongClickEventArgs(bool handled) { Handled = handled; }
            public bool Handled { get; set; }
        }
        public partial class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
        public partial class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool hasFocus) { HasFocus = hasFocus; }
            public bool HasFocus { get; }
        }
        public partial class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public partial interface IOnClickListener : Android.Runtime.IJavaObject { void OnClick(View v); }
        public partial interface IOnLongClickListener : Android.Runtime.IJavaObject { bool OnLongClick(View v); }
        public partial interface IOnKeyListener : Android.Runtime.IJavaObject { bool OnKey(View v, Keycode keyCode, KeyEvent e); }
        public partial interface IOnFocusChangeListener : Android.Runtime.IJavaObject { void OnFocusChange(View v, bool hasFocus); }
        public partial interface IOnTouchListener : Android.Runtime.IJavaObject { bool OnTouch(View v, MotionEvent e); }

    }

    public enum ScrollbarStyles { InsideOverlay = 0, InsideInset = 0x1000000, OutsideOverlay = 0x2000000, OutsideInset = 0x3000000 }

    public partial interface IViewParent : Android.Runtime.IJavaObject
    {
        IViewParent Parent { get; }
        void RequestDisallowInterceptTouchEvent(bool disallowIntercept);
    }

    public partial class ViewGroup : View, IViewParent
    {
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ViewGroup(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        readonly List<View> children = new List<View>();

        /// <summary>Views that make their children late (adapter views build their rows) do it here, when the children
        /// are asked for by position; FindViewById sees only the children already made, as on Android before layout.</summary>
        protected virtual void EnsureChildren() { }
        public int ChildCount { get { EnsureChildren(); return children.Count; } }
        public int GetChildCount() => ChildCount;
        public View GetChildAt(int index) { EnsureChildren(); return index >= 0 && index < children.Count ? children[index] : null; }
        protected int ChildCountRaw => children.Count;
        internal View[] Children => children.ToArray();
        protected View GetChildAtRaw(int index) => children[index];
        public virtual void AddView(View child) => AddView(child, -1);
        public virtual void AddView(View child, int index)
        {
            if (child.Parent is ViewGroup old) old.RemoveView(child);
            if (child.LayoutParameters == null) child.LayoutParameters = GenerateDefaultLayoutParams();
            if (index < 0 || index > children.Count) children.Add(child); else children.Insert(index, child);
            child.Parent = this;
        }
        public virtual void AddView(View child, LayoutParams p) { child.LayoutParameters = p; AddView(child, -1); }
        public virtual void AddView(View child, int index, LayoutParams p) { child.LayoutParameters = p; AddView(child, index); }
        public virtual void AddView(View child, int width, int height)
        {
            var p = GenerateDefaultLayoutParams();
            p.Width = width; p.Height = height;
            child.LayoutParameters = p;
            AddView(child, -1);
        }
        /// <summary>The layout parameters a child added without any gets (each kind of layout has its own).</summary>
        protected virtual LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        public virtual void RemoveView(View child) { if (children.Remove(child)) child.Parent = null; }
        public virtual void RemoveViewAt(int index) { if (index >= 0 && index < children.Count) RemoveView(children[index]); }
        public virtual void RemoveAllViews() { foreach (var c in children.ToArray()) RemoveView(c); }
        public int IndexOfChild(View child) { EnsureChildren(); return children.IndexOf(child); }
        public bool DisallowInterceptTouchEvent { get; private set; }
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept) => DisallowInterceptTouchEvent = disallowIntercept;
        public virtual bool OnInterceptTouchEvent(MotionEvent ev) => false;
        /// <summary>A child asks for the focus for a view inside it: that view gets it.</summary>
        public virtual void RequestChildFocus(View child, View focused) => focused?.RequestFocus();
        IViewParent IViewParent.Parent => Parent;

        public override View FindViewById(int id)
        {
            if (Id == id) return this;
            foreach (var c in children)
            {
                var found = c.FindViewById(id);
                if (found != null) return found;
            }
            return null;
        }

        public override View FindFocus()
        {
            if (IsFocused) return this;
            foreach (var c in children)
            {
                var found = c.FindFocus();
                if (found != null) return found;
            }
            return null;
        }

        public partial class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1, FillParent = -1, WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public LayoutParams(LayoutParams source) { Width = source.Width; Height = source.Height; }
            public int Width { get; set; }
            public int Height { get; set; }
        }

        public partial class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height) { }
            public MarginLayoutParams(LayoutParams source) : base(source) { }
            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
            public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
        }
    }


    public partial class MotionEvent : Java.Lang.Object
    {
        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked => Action;
        public float GetX() => X;
        public float GetY() => Y;
        public float X { get; set; }
        public float Y { get; set; }
        /// <summary>The host sends single touches: no earlier points are kept.</summary>
        public int HistorySize => 0;
        public float GetHistoricalX(int pos) => X;
        public float GetHistoricalY(int pos) => Y;
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
            => new MotionEvent { Action = action, X = x, Y = y };
    }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, Outside = 4 }
}
