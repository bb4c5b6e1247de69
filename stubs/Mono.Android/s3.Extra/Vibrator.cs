// Android.OS.Vibrator (s1's namespace) is a device service registered by s3 (Android.Hardware/DeviceSettings.cs).
namespace Android.OS
{
    public partial class Vibrator : Java.Lang.Object { }
}
