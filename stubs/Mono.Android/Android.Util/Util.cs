// Stand-in for Android.Util types that the app names.
namespace Android.Util
{
    public partial interface IAttributeSet : Android.Runtime.IJavaObject { }

    /// <summary>Units of TextView.SetTextSize (Fraction shares the value 0 with Px).</summary>
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2, Pt = 3, Fraction = 0 }

    public enum DisplayMetricsDensity { Low = 120, Medium = 160, High = 240, Xhigh = 320 }

    public partial class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }
        public int HeightPixels { get; set; }
        public DisplayMetricsDensity DensityDpi { get; set; }
        public float Density { get; set; }
        public float ScaledDensity { get; set; }
        public float Xdpi { get; set; }
        public float Ydpi { get; set; }
    }

    public static partial class Log
    {
        /// <summary>
        /// Debug, Info, Warn and Verbose drop the message here; Android writes all levels to the
        /// log.
        /// </summary>
        public static int Debug(string tag, string msg) => 0;
        public static int Info(string tag, string msg) => 0;
        public static int Warn(string tag, string msg) => 0;
        public static int Error(string tag, string msg) { System.Console.Error.WriteLine(tag + ": " + msg); return 0; }
        public static int Verbose(string tag, string msg) => 0;
    }
}
