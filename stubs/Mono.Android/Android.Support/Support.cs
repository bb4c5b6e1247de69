// Stand-in for the Android Support libraries (app-compat and compat helpers) that the app names: the
// app-compat activity is a plain activity here; the other namespaces are named by the app's using directives only, so
// their types are empty.
using Android.Content;

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity() { }
    }
}

namespace Android.Support.V7.Widget
{
    public partial class AppCompatTextView : Android.Widget.TextView
    {
        public AppCompatTextView(Context context) : base(context) { }
        public AppCompatTextView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}

namespace Android.Support.V4.App
{
    public static partial class ActivityCompat
    {
    }
}

namespace Android.Support.V4.Content
{
    public static partial class ContextCompat
    {
    }
}

namespace Android.Support.V4.View
{
    public static partial class ViewCompat
    {
    }
}

namespace Android.Support.V4.Widget
{
    public static partial class TextViewCompat
    {
    }
}

namespace Android.Support.Design.Widget
{
    public partial class TextInputLayout : Android.Widget.LinearLayout
    {
        public TextInputLayout(Context context) : base(context) { }
        public TextInputLayout(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}
