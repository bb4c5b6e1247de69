// Stand-in for Java.Net sockets. The stand-in phone has no network: a connection fails as Android's does when
// offline, unless Host.Reachable (set by the host or a test) says a stand-in server answers at that address.
using System;

namespace Java.Net
{
    public partial class InetSocketAddress : Java.Lang.Object
    {
        public InetSocketAddress(string host, int port) { HostName = host; Port = port; }
        public string HostName { get; }
        public int Port { get; }
        public override string ToString() => HostName + ":" + Port;
    }

    public partial class Socket : Java.Lang.Object
    {
        public bool IsConnected { get; private set; }
        public bool IsClosed { get; private set; }
        public void Connect(InetSocketAddress endpoint, int timeout)
        {
            if (IsClosed) throw new SocketException("Socket is closed");
            if (Android.App.Host.Reachable?.Invoke(endpoint.HostName, endpoint.Port) == true) { IsConnected = true; return; }
            throw new ConnectException("failed to connect to /" + endpoint.HostName + " (port " + endpoint.Port + ") after " + timeout + "ms: connect failed: ENETUNREACH (Network is unreachable)");
        }
        public void Close() { IsClosed = true; IsConnected = false; }
    }

    public partial class SocketException : Java.IO.IOException
    {
        public SocketException(string message) : base(message) { }
    }

    public partial class ConnectException : SocketException
    {
        public ConnectException(string message) : base(message) { }
    }
}
