// Stand-in for Android.Net.Wifi: Wi-Fi is on and connected, with the host's own IPv4 address; locks are
// plain counters that keep nothing awake.
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Android.Net.Wifi
{
    public partial class WifiManager : Java.Lang.Object
    {
        internal static readonly WifiManager Instance = new WifiManager();
        WifiManager() { }

        public bool IsWifiEnabled { get; private set; } = true;
        /// <summary>
        /// Only the flag changes here; Android turns the radio itself on or off.
        /// </summary>
        public bool SetWifiEnabled(bool enabled) { IsWifiEnabled = enabled; return true; }
        public WifiInfo ConnectionInfo => new WifiInfo(IsWifiEnabled);

        public WifiLock CreateWifiLock(string tag) => new WifiLock(tag);

        public partial class WifiLock : Java.Lang.Object
        {
            internal WifiLock(string tag) { this.tag = tag; }
            readonly string tag;
            bool counted = true;
            int count;
            public void SetReferenceCounted(bool refCounted) => counted = refCounted;
            public void Acquire() { lock (this) count = counted ? count + 1 : 1; }
            public void Release()
            {
                lock (this)
                {
                    if (counted && count == 0) throw new Java.Lang.Exception("WifiLock under-locked " + tag);
                    count = counted ? count - 1 : 0;
                }
            }
        }
    }

    public partial class WifiInfo : Java.Lang.Object
    {
        internal WifiInfo(bool connected)
        {
            var ip = connected ? HostAddress() : null;
            // Android gives the address as an int in network byte order read little-endian
            IpAddress = ip == null ? 0 : System.BitConverter.ToInt32(ip.GetAddressBytes(), 0);
        }

        /// <summary>
        /// Falls back to loopback when no interface that is up and not loopback has an IPv4
        /// address, or on any error, so IpAddress is never 0 while Wi-Fi is enabled; Android gives
        /// 0 when not connected.
        /// </summary>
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
    }
}

namespace Android.Net.Wifi.P2p
{
    /// <summary>The app names this namespace in a using only.</summary>
    static class NamespaceMarker { }
}
