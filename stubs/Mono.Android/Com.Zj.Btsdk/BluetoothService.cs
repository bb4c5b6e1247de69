// Stand-in for the ZJ Bluetooth printer SDK binding (Com.Zj.Btsdk), which the app names in BluetoothChat.5
// (its field `bluetoothService`). Its service connects to a device over the stand-in Bluetooth and sends
// bytes through the socket, so they land in the stand-in printer's file.
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace Com.Zj.Btsdk
{
    public partial class BluetoothService : Java.Lang.Object
    {
        public const int StateNone = 0;
        public const int StateConnected = 3;

        static readonly Java.Util.UUID SerialPort = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");
        BluetoothSocket socket;

        public BluetoothService(Context context, Handler handler) { }

        public int State { get; private set; } = StateNone;

        public void Connect(BluetoothDevice device)
        {
            Stop();
            try
            {
                socket = device.CreateRfcommSocketToServiceRecord(SerialPort);
                socket.Connect();
                State = StateConnected;
            }
            catch (System.IO.IOException)
            {
                socket = null;
            }
        }

        /// <summary>Sends the bytes; nothing is sent unless connected.</summary>
        public void Write(byte[] data)
        {
            if (State != StateConnected || data == null) return;
            socket.OutputStream.Write(data, 0, data.Length);
        }

        public void Stop()
        {
            socket?.Close();
            socket = null;
            State = StateNone;
        }
    }
}
