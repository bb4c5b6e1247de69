// Stand-in for Android.InputMethodServices.KeyboardView: the app only imports its members by name; the stand-in
// phone has no soft keyboard.
namespace Android.InputMethodServices
{
    public partial class KeyboardView : Android.Views.View
    {
        public KeyboardView(Android.Content.Context context) : base(context) { }
    }
}
