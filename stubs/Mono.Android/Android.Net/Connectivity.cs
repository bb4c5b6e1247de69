// Stand-in for Android.Net's connectivity service: this phone is on Wi-Fi and connected; it has no SIM,
// so the mobile network is not available.
using System.Collections.Generic;

namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Wimax = 6, Bluetooth = 7, Dummy = 8, Ethernet = 9 }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        public const string ConnectivityAction = "android.net.conn.CONNECTIVITY_CHANGE";
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        ConnectivityManager() { }

        readonly NetworkInfo wifi = new NetworkInfo(ConnectivityType.Wifi, "WIFI", true);
        readonly NetworkInfo mobile = new NetworkInfo(ConnectivityType.Mobile, "MOBILE", false);

        public NetworkInfo ActiveNetworkInfo => wifi;
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) =>
            networkType == ConnectivityType.Wifi ? wifi : networkType == ConnectivityType.Mobile ? mobile : null;
        public NetworkInfo[] GetAllNetworkInfo() => new[] { mobile, wifi };
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(ConnectivityType type, string typeName, bool connected)
        {
            Type = type; TypeName = typeName; IsAvailable = connected; IsConnected = connected;
        }
        public ConnectivityType Type { get; }
        public string TypeName { get; }
        public string SubtypeName => "";
        public bool IsAvailable { get; }
        public bool IsConnected { get; }
        public bool IsConnectedOrConnecting => IsConnected;
        public bool IsRoaming => false;
        public override string ToString() => $"[type: {TypeName}, state: {(IsConnected ? "CONNECTED" : "DISCONNECTED")}, available: {IsAvailable}]";
    }
}
