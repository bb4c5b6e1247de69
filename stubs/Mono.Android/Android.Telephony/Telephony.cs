// Stand-in for Android.Telephony: the phone's identity. The device id (IMEI) comes from the setting
// ANDROID_DEVICE_ID (default 356938035643809); there is no SIM card.
namespace Android.Telephony
{
    public enum CallState { Idle = 0, Ringing = 1, Offhook = 2 }
    public enum SimState { Unknown = 0, Absent = 1, Ready = 5 }
    public enum PhoneType { None = 0, Gsm = 1, Cdma = 2 }

    public partial class TelephonyManager : Java.Lang.Object
    {
        internal static readonly TelephonyManager Instance = new TelephonyManager();
        TelephonyManager() { }

        public string DeviceId => Hardware.DeviceSettings.Get("ANDROID_DEVICE_ID", "356938035643809");
        public string Imei => DeviceId;
        public PhoneType PhoneType => PhoneType.Gsm;
        public SimState SimState => SimState.Absent;
        /// <summary>No SIM: no operator, subscriber or number.</summary>
        public string SimOperator => "";
        public string SimOperatorName => "";
        public string SimSerialNumber => null;
        public string SubscriberId => null;
        public string Line1Number => null;
        public string NetworkOperator => "";
        public string NetworkOperatorName => "";
        public CallState CallState => CallState.Idle;
    }
}
