// Stand-in for the basic Android widgets: text, buttons, images, progress and layouts.
using System;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public partial class TextView : View
    {
        public TextView(Context context) : base(context) { }
        public TextView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        string text = "";
        public virtual string Text
        {
            get => text;
            set
            {
                var old = text;
                text = value ?? "";
                if (old != text) TextChanged?.Invoke(this, new Android.Text.TextChangedEventArgs(text));
            }
        }
        public string Hint { get; set; }
        public event EventHandler<Android.Text.TextChangedEventArgs> TextChanged;
        public void SetText(string value, BufferType type) => Text = value;
        public void SetText(int resId) => Text = Context?.GetString(resId) ?? "";
        public void SetTextColor(Android.Graphics.Color color) { }
        public float TextSize { get; set; } = 14;
        public void SetTextSize(Android.Util.ComplexUnitType unit, float size) => TextSize = size;
        public GravityFlags Gravity { get; set; }
        public void Append(string more) => Text += more;
        public int Length() => Text.Length;
    }

    public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

    public partial class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
        public EditText(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public int SelectionStart { get; private set; }
        public void SetSelection(int index) => SelectionStart = index;
        public void SelectAll() => SelectionStart = 0;
    }

    public partial class Button : TextView
    {
        public Button(Context context) : base(context) { }
        public Button(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class CompoundButton : Button
    {
        public CompoundButton(Context context) : base(context) { }
        bool isChecked;
        public virtual bool Checked
        {
            get => isChecked;
            set
            {
                if (isChecked == value) return;
                isChecked = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(this, value));
            }
        }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public void Toggle() => Checked = !Checked;
        public override bool PerformClick()
        {
            if (!Enabled) return false;
            Toggle();
            base.PerformClick();
            return true;
        }

        public partial class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(CompoundButton button, bool isChecked) { Button = button; IsChecked = isChecked; }
            public CompoundButton Button { get; }
            public bool IsChecked { get; }
        }
    }

    public partial class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
    }

    public partial class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        /// <summary>Pictures are blank placeholders here; the view keeps what it was given.</summary>
        public int ImageResource { get; private set; }
        public Android.Net.Uri ImageUri { get; private set; }
        public void SetImageResource(int resId) => ImageResource = resId;
        public void SetImageURI(Android.Net.Uri uri) => ImageUri = uri;
    }

    public partial class ProgressBar : View
    {
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public int Progress { get; set; }
        public int Max { get; set; } = 100;
    }

    public partial class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
        public Orientation Orientation { get; set; }

        public new partial class LayoutParams : ViewGroup.MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
            public GravityFlags Gravity { get; set; }
        }
    }

    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public partial class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context) { }
        public FrameLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context) { }
        public RelativeLayout(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
        public ScrollView(Context context, Android.Util.IAttributeSet attrs) : base(context) { }
    }

    public partial class Toast : Java.Lang.Object
    {
        public Toast(Context context) { }
        string text;
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { text = text };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => new Toast(context) { text = context.GetString(resId) };
        public void Show() => Android.App.Host.ShowToast(text);
        public void SetText(string s) => text = s;
    }

    public enum ToastLength { Short = 0, Long = 1 }
}

namespace Android.Text
{
    public partial class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text) { Text = text; }
        public string Text { get; }
    }
}
