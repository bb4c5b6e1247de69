// Stand-in for the basic Android widgets: text, buttons, images, progress and layouts.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        /// <summary>
        /// The attributes and style are ignored in this stub, unlike Android, which applies them.
        /// </summary>
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        protected TextView(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer) { }
        string text = "";
        /// <summary>The text; setting it fires BeforeTextChanged, TextChanged and AfterTextChanged as Android's
        /// text watchers get them (whole text replaced).</summary>
        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                var now = value ?? "";
                if (MaxLength > 0 && now.Length > MaxLength) now = now.Substring(0, MaxLength);
                // Setting the same text fires no events here, unlike Android, whose setText
                // notifies the text watchers every time.
                if (old == now) { text = now; return; }
                BeforeTextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(old, 0, old.Length, now.Length));
                text = now;
                TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(now, 0, old.Length, now.Length));
                AfterTextChanged?.Invoke(this, new Android.Text.AfterTextChangedEventArgs(new Android.Text.Editable(this)));
            }
        }
        /// <summary>The text as the screen shows it (password fields as dots).</summary>
        public string DisplayText => TransformationMethod?.GetTransformation(Text, this) ?? Text;
        public string Hint { get; set; }
        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public event EventHandler<Android.Text.TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<Android.Text.AfterTextChangedEventArgs> AfterTextChanged;
        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(int resId) => Text = Context?.GetString(resId) ?? "";

        public Android.Graphics.Color? TextColor { get; private set; }
        public void SetTextColor(Android.Graphics.Color color) => TextColor = color;
        /// <summary>
        /// The hint colour is ignored in this stub, unlike Android.
        /// </summary>
        public void SetHintTextColor(Android.Graphics.Color color) { }
        public float TextSize { get; set; } = 14;
        /// <summary>
        /// The size is stored as given and the unit is ignored, unlike Android, which converts it
        /// to pixels.
        /// </summary>
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = size;
        public GravityFlags Gravity { get; set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        public void Append(string more) => Text += more;
        public int Length() => Text.Length;

        /// <summary>What the soft keyboard would offer; Null makes the field take no typing from the keyboard.</summary>
        public virtual Android.Text.InputTypes InputType { get; set; } = Android.Text.InputTypes.ClassText;
        public Android.Text.Method.ITransformationMethod TransformationMethod { get; set; }
        public bool IsCursorVisible { get; private set; } = true;
        public void SetCursorVisible(bool visible) => IsCursorVisible = visible;
        public bool SingleLine { get; private set; }
        public void SetSingleLine() => SingleLine = true;
        public void SetSingleLine(bool singleLine) => SingleLine = singleLine;
        /// <summary>
        /// SetLines, SetTextIsSelectable and SetMaxHeight do nothing in this stub, unlike Android.
        /// </summary>
        public void SetLines(int lines) { }
        public bool SelectAllOnFocus { get; private set; }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
        public void SetTextIsSelectable(bool selectable) { }
        public bool ShowSoftInputOnFocus { get; set; } = true;
        public void SetMinHeight(int minHeight) => SetMinimumHeight(minHeight);
        public void SetMaxHeight(int maxHeight) { }
        public void SetWidth(int pixels) => Width = pixels;
        public void SetHeight(int pixels) => Height = pixels;
        /// <summary>Longest text the field keeps (0: no limit), from android:maxLength.</summary>
        public int MaxLength { get; set; }

        /// <summary>The editor action key (Enter on a one-line field): the EditorAction handlers first,
        /// as Android's OnEditorActionListener.</summary>
        public event EventHandler<EditorActionEventArgs> EditorAction;
        IOnEditorActionListener editorActionListener;
        public void SetOnEditorActionListener(IOnEditorActionListener l) => editorActionListener = l;
        public Android.Views.InputMethods.ImeAction ImeOptions { get; set; }
        public virtual void OnEditorAction(Android.Views.InputMethods.ImeAction actionCode)
        {
            if (editorActionListener != null && editorActionListener.OnEditorAction(this, actionCode, null)) return;
            EditorAction?.Invoke(this, new EditorActionEventArgs(false, actionCode, null));
        }
        public override bool DispatchKeyEvent(KeyEvent e)
        {
            if (base.DispatchKeyEvent(e)) return true;
            if (e.Action == KeyEventActions.Down && (e.KeyCode == Keycode.Enter || e.KeyCode == Keycode.NumpadEnter)
                && (EditorAction != null || editorActionListener != null))
            {
                bool handled = editorActionListener != null && editorActionListener.OnEditorAction(this, ImeOptions, e);
                if (!handled && EditorAction != null)
                {
                    var args = new EditorActionEventArgs(false, ImeOptions, e);
                    EditorAction(this, args);
                    handled = args.Handled;
                }
                return handled;
            }
            return false;
        }

        public partial class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, Android.Views.InputMethods.ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
        public partial interface IOnEditorActionListener : Android.Runtime.IJavaObject
        {
            bool OnEditorAction(TextView v, Android.Views.InputMethods.ImeAction actionId, KeyEvent e);
        }
        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }
    }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public EditText(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        protected override bool TakesFocusOnTap => true;
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        /// <summary>
        /// Selection indices are neither checked nor kept in step when the text changes, unlike
        /// Android, which throws on an index outside the text.
        /// </summary>
        public void SetSelection(int index) { SelectionStart = index; SelectionEnd = index; }
        public void SetSelection(int start, int stop) { SelectionStart = start; SelectionEnd = stop; }
        public void SelectAll() { SelectionStart = 0; SelectionEnd = Text.Length; }
        public override bool RequestFocus()
        {
            bool had = IsFocused;
            bool ok = base.RequestFocus();
            if (ok && !had && SelectAllOnFocus) SelectAll();
            return ok;
        }
    }

    public partial class AutoCompleteTextView : EditText
    {
        public AutoCompleteTextView(Context context) : base(context) { }
        public AutoCompleteTextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public IListAdapter Adapter { get; set; }
        public event EventHandler<AdapterView.ItemClickEventArgs> ItemClick;
        /// <summary>A row of the drop-down picked: the row's text goes into the field, then ItemClick.</summary>
        public void PerformItemClick(View view, int position, long id)
        {
            var item = Adapter?.GetItem(position);
            if (item != null) Text = item.ToString();
            ItemClick?.Invoke(this, new AdapterView.ItemClickEventArgs(null, view, position, id));
        }
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public Button(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
    }

    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        public CompoundButton(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        bool isChecked;
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                checkedListener?.OnCheckedChanged(this, value);
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, value));
                OnCheckedChangedInternal(value);
            }
        }
        internal virtual void OnCheckedChangedInternal(bool value) { }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener checkedListener;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => checkedListener = l;
        public virtual void Toggle() => Checked = !Checked;
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }
        public int ButtonDrawableResource { get; private set; }
        public void SetButtonDrawable(int resId) => ButtonDrawableResource = resId;
        /// <summary>
        /// A drawable given here is ignored, unlike Android, which shows it as the button.
        /// </summary>
        public void SetButtonDrawable(Android.Graphics.Drawables.Drawable d) { }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(CompoundButton button, bool isChecked) { Button = button; IsChecked = isChecked; }
            public CompoundButton Button { get; }
            public bool IsChecked { get; }
        }
        public partial interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(CompoundButton buttonView, bool isChecked);
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class ToggleButton : CompoundButton
    {
        public ToggleButton(Context context) : base(context) { }
        public ToggleButton(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class Switch : CompoundButton
    {
        public Switch(Context context) : base(context) { }
        public Switch(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        /// <summary>Pictures are blank placeholders here; the view keeps what it was given.</summary>
        public int ImageResource { get; private set; }
        public Android.Net.Uri ImageUri { get; private set; }
        public Android.Graphics.Bitmap ImageBitmap { get; private set; }
        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }
        public void SetImageResource(int resId) { ImageResource = resId; ImageBitmap = null; Drawable = null; }
        public void SetImageURI(Android.Net.Uri uri) => ImageUri = uri;
        public void SetImageBitmap(Android.Graphics.Bitmap bm) { ImageBitmap = bm; ImageResource = 0; }
        public void SetImageDrawable(Android.Graphics.Drawables.Drawable d) { Drawable = d; ImageResource = 0; }
        ScaleType scaleType = ScaleType.FitCenter;
        public ScaleType CurrentScaleType => scaleType;
        public void SetScaleType(ScaleType type) => scaleType = type;

        /// <summary>How a picture fits the view (a Java enum, so a class with one instance per value).</summary>
        public sealed partial class ScaleType : Java.Lang.Object
        {
            ScaleType(string name) { Name = name; }
            public string Name { get; }
            public override string ToString() => Name;
            /// <summary>
            /// Only FitCenter exists in this stub, unlike Android, which also defines the other
            /// scale types.
            /// </summary>
            public static readonly ScaleType FitCenter = new ScaleType("FIT_CENTER");
        }
    }

    public partial class ImageButton : ImageView
    {
        public ImageButton(Context context) : base(context) { }
        public ImageButton(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ProgressBar(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        int progress;
        public int Progress { get => progress; set => progress = Math.Max(0, Math.Min(Max, value)); }
        /// <summary>
        /// Lowering Max leaves a larger Progress as it is here, unlike Android's setMax, which
        /// clamps the progress to the new maximum.
        /// </summary>
        public int Max { get; set; } = 100;
        public bool Indeterminate { get; set; }
        public void IncrementProgressBy(int diff) => Progress += diff;
        public Android.Graphics.Drawables.Drawable ProgressDrawable { get; set; }
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        public Orientation Orientation { get; set; }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => Orientation == Orientation.Vertical
            ? new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent) : new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;
        /// <summary>
        /// This replaces the whole gravity, unlike Android, which changes only the horizontal bits.
        /// </summary>
        public void SetHorizontalGravity(GravityFlags gravity) => Gravity = gravity;

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, GravityFlags gravity) : base(width, height) { Gravity = gravity; }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
            public GravityFlags Gravity { get; set; }
        }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public RelativeLayout(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        protected override ViewGroup.LayoutParams GenerateDefaultLayoutParams() => new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            /// <summary>
            /// These layout params keep no placement rules, unlike Android's, which place a child
            /// relative to its siblings or the parent.
            /// </summary>
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }
    }


    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public ScrollView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        /// <summary>
        /// The offset is not clamped to the content size here, unlike Android's ScrollView, which
        /// limits scrolling to its child.
        /// </summary>
        public override void ScrollTo(int x, int y) { int ox = ScrollX, oy = ScrollY; base.ScrollTo(x, y); OnScrollChanged(x, y, ox, oy); }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
    }

    public partial class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
        public HorizontalScrollView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public HorizontalScrollView(Context context, Android.Util.IAttributeSet attrs, int defStyle) : base(context) { }
        /// <summary>
        /// The offset is not clamped to the content width here, unlike Android's
        /// HorizontalScrollView, which limits scrolling to its child.
        /// </summary>
        public override void ScrollTo(int x, int y) { int ox = ScrollX, oy = ScrollY; base.ScrollTo(x, y); OnScrollChanged(x, y, ox, oy); }
        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt) { }
    }

    public partial class RadioButton : CompoundButton
    {
        public RadioButton(Context context) : base(context) { }
        public RadioButton(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        /// <summary>A checked radio button stays checked when tapped again, as Android's.</summary>
        public override void Toggle() { if (!Checked) Checked = true; }
        internal override void OnCheckedChangedInternal(bool value) { if (value && Parent is RadioGroup g) g.OnChildChecked(this); }
    }

    /// <summary>A group of radio buttons of which one at most is checked.</summary>
    public partial class RadioGroup : LinearLayout
    {
        public RadioGroup(Context context) : base(context) { Orientation = Orientation.Vertical; }
        public RadioGroup(Context context, Android.Util.IAttributeSet attrs) : base(context) { Orientation = Orientation.Vertical; }
        public int CheckedRadioButtonId { get; private set; } = -1;
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        IOnCheckedChangeListener listener;
        public void SetOnCheckedChangeListener(IOnCheckedChangeListener l) => listener = l;
        public override void AddView(View child, int index)
        {
            base.AddView(child, index);
            if (child is RadioButton rb && rb.Checked) OnChildChecked(rb);
        }
        internal void OnChildChecked(RadioButton checkedButton)
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton rb && rb != checkedButton && rb.Checked) rb.Checked = false;
            SetCheckedId(checkedButton.Id);
        }
        void SetCheckedId(int id)
        {
            if (CheckedRadioButtonId == id) return;
            CheckedRadioButtonId = id;
            listener?.OnCheckedChanged(this, id);
            CheckedChange?.Invoke(this, new CheckedChangeEventArgs(id));
        }
        public void Check(int id)
        {
            if (id == -1) { ClearCheck(); return; }
            if (FindViewById(id) is RadioButton rb) rb.Checked = true; else SetCheckedId(id);
        }
        public void ClearCheck()
        {
            for (int i = 0; i < ChildCount; i++)
                if (GetChildAt(i) is RadioButton rb) rb.Checked = false;
            SetCheckedId(-1);
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(int checkedId) { CheckedId = checkedId; }
            public int CheckedId { get; }
        }
        public partial interface IOnCheckedChangeListener : Android.Runtime.IJavaObject
        {
            void OnCheckedChanged(RadioGroup group, int checkedId);
        }
    }

    public partial class Toast : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored in this stub.
        /// </summary>
        public Toast(Context context) { }
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context) { text = context.GetString(resId) };
        public void Show() => Android.App.Host.ShowToast(text);
        public void SetText(string s) => text = s;

        // Placement, length, a custom view and cancelling are kept; the host shows the toast's text.
        public Android.Views.GravityFlags Gravity { get; private set; }
        public int XOffset { get; private set; }
        public int YOffset { get; private set; }
        public ToastLength Duration { get; set; }
        public Android.Views.View View { get; set; }
        public bool Cancelled { get; private set; }

        public void SetGravity(Android.Views.GravityFlags gravity, int xOffset, int yOffset)
        {
            Gravity = gravity;
            XOffset = xOffset;
            YOffset = yOffset;
        }

        public void Cancel() => Cancelled = true;
    }

    public enum ToastLength { Short = 0, Long = 1 }
}

