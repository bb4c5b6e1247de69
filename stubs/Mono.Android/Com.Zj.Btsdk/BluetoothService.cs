// Stand-in for the ZJ Bluetooth printer SDK binding (Com.Zj.Btsdk), which the app names in BluetoothChat.5
// (its field `bluetoothService`). Its service connects to a device over the stand-in Bluetooth and sends
// bytes through the socket, so they land in the stand-in printer's file. State changes go to the handler
// as message 1 (arg1 = the new state).
using System.Text;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace Com.Zj.Btsdk
{
    public partial class BluetoothService : Java.Lang.Object
    {
        public const int StateNone = 0;
        public const int StateListen = 1;
        public const int StateConnecting = 2;
        public const int StateConnected = 3;
        public const int MessageStateChange = 1;

        static readonly Java.Util.UUID SerialPort = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        readonly Handler handler;
        BluetoothSocket socket;
        int state = StateNone;

        static BluetoothService() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        public BluetoothService(Context context, Handler handler) { this.handler = handler; }

        public bool IsAvailable => BluetoothAdapter.DefaultAdapter != null;
        public bool IsBTopen => BluetoothAdapter.DefaultAdapter?.IsEnabled == true;
        public int State => state;

        void SetState(int value)
        {
            state = value;
            var m = handler?.ObtainMessage(MessageStateChange);
            if (m == null) return;
            m.Arg1 = value;
            m.SendToTarget();
        }

        public BluetoothDevice GetDevByMac(string mac) => BluetoothAdapter.DefaultAdapter.GetRemoteDevice(mac);

        public void Connect(BluetoothDevice device)
        {
            Stop();
            SetState(StateConnecting);
            try
            {
                socket = device.CreateRfcommSocketToServiceRecord(SerialPort);
                socket.Connect();
                SetState(StateConnected);
            }
            catch (System.IO.IOException)
            {
                socket = null;
                SetState(StateNone);
            }
        }

        /// <summary>Sends the bytes; nothing is sent unless connected.</summary>
        public void Write(byte[] data)
        {
            if (state != StateConnected || socket == null || data == null) return;
            socket.OutputStream.Write(data, 0, data.Length);
        }

        public void SendMessage(string message, string charset)
        {
            if (message == null) return;
            Write(Encoding.GetEncoding(charset ?? "GBK").GetBytes(message));
        }

        public void Stop()
        {
            socket?.Close();
            socket = null;
            if (state != StateNone) SetState(StateNone);
        }
    }
}
