// Stand-in for Android.OS system parts: external storage, build values, clock, and the power service, a plain
// no-op stand-in (a console host has no screen to keep on). The vibrator does nothing either.
using System;
using Android.App;

namespace Android.OS
{
    public static partial class Environment
    {
        /// <summary>The stand-in's external storage: Host.DataDir (ANDROID_DATA_DIR, default ./data).</summary>
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Host.DataDir);
    }

    /// <summary>The stand-in phone's build values: they name the stand-in, not a real device.</summary>
    public static partial class Build
    {
        /// <summary>The phone's model: the stand-in's own name, which is none of the handheld models that the app's
        /// local store accepts (Global_Variables.AndroidPDA_Name), so that check refuses on a run. Only a test's own
        /// call sets it, to begin behind that check.</summary>
        public static string Model { get; set; } = "AndroidHost";
        public const string Device = "androidhost";
        public static partial class VERSION
        {
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Kitkat;
            public const string Release = "4.4";
        }
    }

    public enum BuildVersionCodes
    {
        Base = 1, Gingerbread = 9, Honeycomb = 11, IceCreamSandwich = 14, JellyBean = 16, JellyBeanMr1 = 17, JellyBeanMr2 = 18,
        Kitkat = 19, Lollipop = 21, M = 23, N = 24, O = 26, P = 28, Q = 29, R = 30,
    }

    public static partial class SystemClock
    {
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    [Flags]
    public enum WakeLockFlags { Partial = 1, ScreenDim = 6, ScreenBright = 10, Full = 26, AcquireCausesWakeup = 0x10000000, OnAfterRelease = 0x20000000 }

    public partial class PowerManager : Java.Lang.Object
    {
        public WakeLock NewWakeLock(WakeLockFlags levelAndFlags, string tag) => new WakeLock(tag);

        public partial class WakeLock : Java.Lang.Object
        {
            internal WakeLock(string tag) { Tag = tag; }
            public string Tag { get; }
            int count;
            bool counted = true;
            public void Acquire() => count++;
            public void Acquire(long timeout) => count++;
            public void Release() { if (count > 0) count = counted ? count - 1 : 0; }
            public void SetReferenceCounted(bool value) => counted = value;
        }
    }

    /// <summary>The vibrator service (registered by Android.Hardware.DeviceSettings): no motor here, so it does nothing.</summary>
    public partial class Vibrator : Java.Lang.Object
    {
        public void Vibrate(long[] pattern, int repeat) { }
    }

    /// <summary>A handle on a window or a service (here: the window a view is in).</summary>
    public partial interface IBinder : Android.Runtime.IJavaObject { }
}

namespace Android.OS.Storage
{
    /// <summary>Stand-in for the storage namespace, which the app names but does not call.</summary>
    internal static class NamespaceAnchor { }
}
