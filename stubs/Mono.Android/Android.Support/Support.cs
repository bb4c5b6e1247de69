// Stand-in for the Android Support libraries (app-compat) that the app names: the app-compat activity and
// alert dialog are Android's own here.
using Android.Content;

namespace Android.Support.V7.App
{
    public partial class AppCompatActivity : Android.App.Activity
    {
        public AppCompatActivity() { }
    }

    /// <summary>The app-compat alert dialog (named in a using alias only).</summary>
    public partial class AlertDialog : Android.App.AlertDialog
    {
        protected AlertDialog(Context context) : base(context) { }
    }
}

// Namespaces of the support libraries and of Android.Text and Android.Widget that the app names only in using
// directives (no type of theirs is called): each holds one internal marker so that those usings compile.
namespace Android.Support.V7.Widget { static class NamespaceMarker { } }
namespace Android.Support.V4.App { static class NamespaceMarker { } }
namespace Android.Support.V4.Content { static class NamespaceMarker { } }
namespace Android.Support.V4.View { static class NamespaceMarker { } }
namespace Android.Support.V4.Widget { static class NamespaceMarker { } }
namespace Android.Support.Design { static class NamespaceMarker { } }
namespace Android.Text.Style { static class NamespaceMarker { } }
namespace Android.Text.Format { static class NamespaceMarker { } }
namespace Android.Widget.Adapters { static class NamespaceMarker { } }
