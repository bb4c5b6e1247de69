// Stand-in for Android.Net's connectivity service: this phone is on Wi-Fi and connected; it has no SIM,
// so the mobile network is not available.
namespace Android.Net
{
    public enum ConnectivityType { Mobile = 0, Wifi = 1, Wimax = 6, Bluetooth = 7, Dummy = 8, Ethernet = 9 }

    public partial class ConnectivityManager : Java.Lang.Object
    {
        internal static readonly ConnectivityManager Instance = new ConnectivityManager();
        ConnectivityManager() { }

        readonly NetworkInfo wifi = new NetworkInfo("WIFI", true);
        readonly NetworkInfo mobile = new NetworkInfo("MOBILE", false);

        public NetworkInfo ActiveNetworkInfo => wifi;
        public NetworkInfo GetNetworkInfo(ConnectivityType networkType) =>
            networkType == ConnectivityType.Wifi ? wifi : networkType == ConnectivityType.Mobile ? mobile : null;
    }

    public partial class NetworkInfo : Java.Lang.Object
    {
        internal NetworkInfo(string typeName, bool available) { TypeName = typeName; IsAvailable = available; }
        public string TypeName { get; }
        public bool IsAvailable { get; }
    }
}
