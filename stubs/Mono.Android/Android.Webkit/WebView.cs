// Stand-in for Android.Webkit.WebView: the app names it (using directives only); there is no browser engine
// on the stand-in phone, so it is an empty view.
using Android.Content;

namespace Android.Webkit
{
    public partial class WebView : Android.Views.ViewGroup
    {
        public WebView(Context context) : base(context) { }
        public WebView(Context context, Android.Util.IAttributeSet attrs) : base(context, attrs) { }
    }
}
