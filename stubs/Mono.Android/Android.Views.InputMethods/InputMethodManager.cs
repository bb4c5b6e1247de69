// Stand-in for Android.Views.InputMethods: the soft keyboard. The host types into fields directly, so
// showing and hiding the keyboard only records whether it is up.
namespace Android.Views.InputMethods
{
    [System.Flags]
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2, Forced = 2 }
    [System.Flags]
    public enum ShowFlags { None = 0, Implicit = 1, Forced = 2 }

    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }

    public partial class InputMethodManager : Java.Lang.Object
    {
        /// <summary>GetSystemService(Context.InputMethodService) hands out the manager.</summary>
#pragma warning disable CA2255 // the stand-in registers its service when it loads
        [System.Runtime.CompilerServices.ModuleInitializer]
#pragma warning restore CA2255
        internal static void Register() => Android.App.Host.SystemServices[Android.Content.Context.InputMethodService] = context => new InputMethodManager();

        /// <summary>Whether the soft keyboard is showing.</summary>
        public static bool KeyboardShown { get; private set; }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags)
        {
            bool was = KeyboardShown;
            KeyboardShown = false;
            return was;
        }
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, int flags) => HideSoftInputFromWindow(windowToken, (HideSoftInputFlags)flags);
        /// <summary>
        /// The view and flags are ignored and true always comes back, while Android's can return
        /// false when the view is not the one taking input.
        /// </summary>
        public bool ShowSoftInput(View view, ShowFlags flags) { KeyboardShown = true; return true; }
        public bool ShowSoftInput(View view, int flags) => ShowSoftInput(view, (ShowFlags)flags);
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => KeyboardShown = !KeyboardShown;
        public void ToggleSoftInput(int showFlags, int hideFlags) => KeyboardShown = !KeyboardShown;
    }
}
