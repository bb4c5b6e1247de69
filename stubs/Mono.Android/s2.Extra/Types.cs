// Stand-in shells of types that the view stand-ins name and that belong to other parts of the stand-in
// (Android.OS, Android.Content: s1). Their members live with their owners.
namespace Android.Content
{
    /// <summary>Data carried by a drag.</summary>
    public partial class ClipData : Java.Lang.Object { }
}

namespace Android.OS
{
    /// <summary>A handle on a window or a service (here: the window a view is in).</summary>
    public partial interface IBinder : Android.Runtime.IJavaObject { }
}
