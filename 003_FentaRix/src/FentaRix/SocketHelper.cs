using System;
using System.Net.Sockets;
using Android.Content;

namespace FentaRix
{
    /// <summary>
    /// 網路打印機連線: one TCP connection to the LAN printer, shared by all socket prints.
    /// </summary>
    public class Socket_Print_Class
    {
        private TcpClient client;
        private NetworkStream stream;
        private string ip = "";
        private string port = "";

        public bool IsConnected
        {
            get { return client != null && client.Connected && stream != null; }
        }

        /// <summary>Connects to ip:port unless already connected there; waits at most 4 s.</summary>
        public bool Connect(string ip, string port)
        {
            try
            {
                if (IsConnected && this.ip == ip && this.port == port)
                {
                    return true;
                }
                Close();
                TcpClient newClient = new TcpClient();
                if (!newClient.ConnectAsync(ip, Convert.ToInt32(port)).Wait(4000) || !newClient.Connected)
                {
                    newClient.Close();
                    return false;
                }
                client = newClient;
                stream = client.GetStream();
                this.ip = ip;
                this.port = port;
                return true;
            }
            catch
            {
                Close();
                return false;
            }
        }

        public void Write(byte[] data)
        {
            stream.Write(data, 0, data.Length);
            stream.Flush();
        }

        public void Close()
        {
            try
            {
                if (stream != null)
                {
                    stream.Close();
                }
                if (client != null)
                {
                    client.Close();
                }
            }
            catch
            {
            }
            stream = null;
            client = null;
        }
    }

    /// <summary>網路打印機: the shared connection and its check.</summary>
    public static class SocketHelper
    {
        private static Socket_Print_Class instance;

        /// <summary>The shared connection, or null when no printer address is set.</summary>
        public static Socket_Print_Class GetSocketInstance(Context context)
        {
            if (Global_Variables.Obj_RFID_DefPrinter.PrinterIP == "")
            {
                return null;
            }
            if (instance == null)
            {
                instance = new Socket_Print_Class();
            }
            return instance;
        }

        /// <summary>Connects the socket to the printer if needed; true when it is connected.</summary>
        public static bool Get_Socket_IsConnected(ref Socket_Print_Class socket, string ip, string port)
        {
            if (socket == null)
            {
                return false;
            }
            if (string.IsNullOrEmpty(port))
            {
                port = "9100";
            }
            return socket.Connect(ip, port);
        }
    }
}
