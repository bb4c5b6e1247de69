// Stand-in for Android.Net.Wifi: Wi-Fi is on and connected, with the host's own IPv4 address; locks are
// plain counters that keep nothing awake.
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Android.Net.Wifi
{
    public enum WifiMode { Full = 1, ScanOnly = 2, FullHighPerf = 3 }

    public enum WifiState { Disabling = 0, Disabled = 1, Enabling = 2, Enabled = 3, Unknown = 4 }

    public partial class WifiManager : Java.Lang.Object
    {
        internal static readonly WifiManager Instance = new WifiManager();
        WifiManager() { }

        public bool IsWifiEnabled { get; private set; } = true;
        public WifiState WifiState => IsWifiEnabled ? WifiState.Enabled : WifiState.Disabled;
        public bool SetWifiEnabled(bool enabled) { IsWifiEnabled = enabled; return true; }
        public WifiInfo ConnectionInfo => new WifiInfo(IsWifiEnabled);

        public WifiLock CreateWifiLock(string tag) => new WifiLock(tag);
        public WifiLock CreateWifiLock(WifiMode lockType, string tag) => new WifiLock(tag);

        public partial class WifiLock : Java.Lang.Object
        {
            internal WifiLock(string tag) { Tag = tag; }
            internal string Tag { get; }
            bool counted = true;
            int count;
            public void SetReferenceCounted(bool refCounted) => counted = refCounted;
            public void Acquire() { lock (this) count = counted ? count + 1 : 1; }
            public void Release()
            {
                lock (this)
                {
                    if (counted && count == 0) throw new Java.Lang.Exception("WifiLock under-locked " + Tag);
                    count = counted ? count - 1 : 0;
                }
            }
            public bool IsHeld { get { lock (this) return count > 0; } }
        }
    }

    public partial class WifiInfo : Java.Lang.Object
    {
        internal WifiInfo(bool connected)
        {
            if (!connected) return;
            SSID = "\"AndroidHost\"";
            BSSID = "02:00:00:00:00:00";
            var ip = HostAddress();
            // Android gives the address as an int in network byte order read little-endian
            IpAddress = ip == null ? 0 : System.BitConverter.ToInt32(ip.GetAddressBytes(), 0);
        }

        static IPAddress HostAddress()
        {
            try
            {
                return NetworkInterface.GetAllNetworkInterfaces()
                    .Where(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                    .SelectMany(n => n.GetIPProperties().UnicastAddresses)
                    .Select(a => a.Address)
                    .FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork) ?? IPAddress.Loopback;
            }
            catch (System.Exception) { return IPAddress.Loopback; }
        }

        public int IpAddress { get; }
        public string SSID { get; } = "<unknown ssid>";
        public string BSSID { get; }
        public string MacAddress => "02:00:00:00:00:00";
        public int Rssi => -50;
        public int LinkSpeed => 72;
    }
}

namespace Android.Net.Wifi.P2p
{
    /// <summary>The app names this namespace in a using only.</summary>
    static class NamespaceMarker { }
}
