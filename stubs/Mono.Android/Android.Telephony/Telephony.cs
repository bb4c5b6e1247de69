// Stand-in for Android.Telephony: the phone's identity. The device id (IMEI) comes from the setting
// ANDROID_DEVICE_ID (default 356938035643809); there is no SIM card, so no operator.
namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
        internal static readonly TelephonyManager Instance = new TelephonyManager();
        TelephonyManager() { }

        public string DeviceId => Hardware.DeviceSettings.Get("ANDROID_DEVICE_ID", "356938035643809");
        public string SimOperator => "";
    }
}
