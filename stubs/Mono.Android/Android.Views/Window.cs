// Stand-in for an activity's window and the phone's display.
using Android.Content;

namespace Android.Views
{
    public enum WindowFeatures { NoTitle = 1, CustomTitle = 7, IndeterminateProgress = 5 }
    [System.Flags]
    public enum SoftInput { StateHidden = 2, StateAlwaysHidden = 3, StateVisible = 4, AdjustResize = 0x10, AdjustPan = 0x20, AdjustUnspecified = 0 }

    public partial class Window : Java.Lang.Object
    {
        public Window(Context context) { Context = context; }
        public Context Context { get; }
        /// <summary>The root of the window's views: the content view that the activity or dialog sets.</summary>
        public View DecorView { get; private set; }
        public virtual void SetContentView(View view) => DecorView = view;
        public virtual void SetContentView(int layoutResID) => DecorView = LayoutInflater.From(Context).Inflate(layoutResID, new Android.Widget.FrameLayout(Context), false);
        public View FindViewById(int id) => DecorView?.FindViewById(id);
        public View PeekDecorView() => DecorView;
        /// <summary>
        /// From here on these setters keep nothing in this stub and never change Attributes, unlike
        /// Android, where soft input mode, flags, gravity, layout size and requested features are
        /// applied to the window.
        /// </summary>
        public void SetSoftInputMode(SoftInput mode) { }
        /// <summary>Window backgrounds are not drawn here.</summary>
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable drawable) { }
        public void AddFlags(WindowManagerFlags flags) { }
        public void ClearFlags(WindowManagerFlags flags) { }
        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask) { }
        public void SetGravity(GravityFlags gravity) { }
        public void SetLayout(int width, int height) { }
        public void RequestFeature(WindowFeatures feature) { }
        public WindowManagerLayoutParams Attributes { get; set; } = new WindowManagerLayoutParams();
    }

    [System.Flags]
    public enum WindowManagerFlags { KeepScreenOn = 0x80, Fullscreen = 0x400, DimBehind = 2, TranslucentStatus = 0x4000000, ShowWhenLocked = 0x80000, TurnScreenOn = 0x200000 }

    [System.Flags]
    public enum GravityFlags { NoGravity = 0, Left = 3, Top = 48, Right = 5, Bottom = 80, CenterVertical = 16, CenterHorizontal = 1, Center = 17, Start = 0x800003, End = 0x800005, FillHorizontal = 7 }

    public partial class WindowManagerLayoutParams : ViewGroup.LayoutParams
    {
        public WindowManagerLayoutParams() : base(-1, -1) { }
        public GravityFlags Gravity { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public float Alpha { get; set; } = 1;
        public float DimAmount { get; set; }
    }

    public partial interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    /// <summary>The stand-in phone's screen: 540 x 960 at 240 dpi.</summary>
    public partial class HostWindowManager : Java.Lang.Object, IWindowManager
    {
        public Display DefaultDisplay { get; } = new Display();
    }

    public partial class Display : Java.Lang.Object
    {
        /// <summary>
        /// These values are fixed here, whereas Android reports the device's own screen; GetMetrics
        /// then gives Density 240 / 160 = 1.5.
        /// </summary>
        public const int WidthPixels = 540, HeightPixels = 960, Dpi = 240;
        public int Width => WidthPixels;
        public int Height => HeightPixels;
        public void GetSize(Android.Graphics.Point outSize) { outSize.X = WidthPixels; outSize.Y = HeightPixels; }
        public void GetMetrics(Android.Util.DisplayMetrics m)
        {
            m.WidthPixels = WidthPixels; m.HeightPixels = HeightPixels; m.DensityDpi = (Android.Util.DisplayMetricsDensity)Dpi;
            m.Density = Dpi / 160f; m.ScaledDensity = m.Density; m.Xdpi = Dpi; m.Ydpi = Dpi;
        }
    }
}
