// Stand-in for Android.OS.Vibrator (owned here by s3 as a device service): no motor, so it does nothing.
namespace Android.OS
{
    public partial class Vibrator : Java.Lang.Object
    {
        internal static readonly Vibrator Instance = new Vibrator();
        Vibrator() { }
        public bool HasVibrator => true;
        public void Vibrate(long milliseconds) { }
        public void Vibrate(long[] pattern, int repeat) { }
        public void Cancel() { }
    }
}
