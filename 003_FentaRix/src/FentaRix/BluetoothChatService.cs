/*
 * Keeps at most one Bluetooth RFCOMM link open over the serial port profile, using two background
 * threads. ConnectThread opens the socket, and Connected then hands it to ConnectedThread, which
 * reads replies and serves writes. All three share state, connectThread and connectedThread under
 * stateLock. Every outcome reaches the UI only as a message posted to the handler, never as a
 * return value or exception. Callers call Connect (or reconnect with CurrDevice), send bytes with
 * Write or WriteCommand once the state is connected, and end with Stop.
 */
using System;
using System.IO;
using System.Threading;
using Android.Bluetooth;
using Android.Content;
using Android.OS;

namespace FentaRix
{
    /// <summary>
    /// 藍牙連線服務: keeps one serial (SPP) connection to a Bluetooth printer, writes the print
    /// commands to it and reports state changes, replies, the device name and errors to the
    /// handler (BluetoothChat.MyHandler) as BluetoothChat.MESSAGE_* messages. The state is one of
    /// Loli_bTMgr.STATE_*; only STATE_CONNECTED (3) allows writing.
    /// </summary>
    public class BluetoothChatService
    {
        // Serial port profile, the service printers offer.
        private static readonly Java.Util.UUID SPP_UUID = Java.Util.UUID.FromString("00001101-0000-1000-8000-00805F9B34FB");

        /// <summary>
        /// Guards state and both thread references; the worker threads take it too, so the UI
        /// thread and the workers see one consistent state.
        /// </summary>
        private readonly object stateLock = new object();
        private readonly Handler handler;
        private ConnectThread connectThread;
        private ConnectedThread connectedThread;
        private int state;

        /// <summary>Set by the handler once the device name has arrived; cleared when the link ends.</summary>
        public bool IsConnectState = false;

        /// <summary>The device of the last Connect call, used to reconnect.</summary>
        public BluetoothDevice CurrDevice;

        public BluetoothChatService(Context context, Handler handler)
        {
            this.handler = handler;
            state = Loli_bTMgr.STATE_NONE;
        }

        /// <summary>
        /// The new value is stored under the lock but posted after the lock is released, as
        /// MESSAGE_STATE_CHANGE with arg1 = newState and arg2 = -1; calls made while already
        /// holding the lock, as in Connect, still work because C# locks are re-entrant on the same
        /// thread.
        /// </summary>
        private void SetState(int newState)
        {
            lock (stateLock)
            {
                state = newState;
            }
            handler.ObtainMessage(BluetoothChat.MESSAGE_STATE_CHANGE, newState, -1, null).SendToTarget();
        }

        public int GetState()
        {
            lock (stateLock)
            {
                return state;
            }
        }

        /// <summary>Drops any link and starts connecting to the device on a worker thread.</summary>
        public void Connect(BluetoothDevice device)
        {
            lock (stateLock)
            {
                // A pending attempt is cancelled only while the state is still CONNECTING; closing
                // its socket makes the blocked socket.Connect in its Run throw, which ends in
                // ConnectionFailed.
                if (state == Loli_bTMgr.STATE_CONNECTING && connectThread != null)
                {
                    connectThread.Cancel();
                    connectThread = null;
                }
                // An open link is always dropped, even when reconnecting to the same device.
                if (connectedThread != null)
                {
                    connectedThread.Cancel();
                    connectedThread = null;
                }
                IsConnectState = false;
                CurrDevice = device;
                connectThread = new ConnectThread(this, device);
                // CONNECTING before the thread starts, so that a quick connect's CONNECTED is not overwritten.
                SetState(Loli_bTMgr.STATE_CONNECTING);
                connectThread.Start();
            }
        }

        /// <summary>
        /// Runs on the connecting worker thread and posts in a fixed order: the device name first,
        /// then STATE_CONNECTED; since Write checks for STATE_CONNECTED, nothing can be written
        /// until that final SetState.
        /// </summary>
        private void Connected(BluetoothSocket socket, BluetoothDevice device)
        {
            lock (stateLock)
            {
                connectThread = null;
                if (connectedThread != null)
                {
                    connectedThread.Cancel();
                    connectedThread = null;
                }
                connectedThread = new ConnectedThread(this, socket);
                connectedThread.Start();
            }

            Message msg = handler.ObtainMessage(BluetoothChat.MESSAGE_DEVICE_NAME);
            Bundle bundle = new Bundle();
            bundle.PutString(BluetoothChat.DEVICE_NAME, device.Name);
            msg.Data = bundle;
            handler.SendMessage(msg);

            SetState(Loli_bTMgr.STATE_CONNECTED);
        }

        /// <summary>Ends the link and any connect attempt.</summary>
        public void Stop()
        {
            // Both threads are cancelled under the lock; closing the connected socket makes its
            // reader's Read fail, which also posts ConnectionLost with its toast.
            lock (stateLock)
            {
                if (connectThread != null)
                {
                    connectThread.Cancel();
                    connectThread = null;
                }
                if (connectedThread != null)
                {
                    connectedThread.Cancel();
                    connectedThread = null;
                }
                IsConnectState = false;
            }
            SetState(Loli_bTMgr.STATE_NONE);
        }

        /// <summary>Writes all bytes; nothing is written unless connected.</summary>
        public void Write(byte[] buffer)
        {
            // The thread reference is copied under the lock and the write runs outside it, so a
            // slow socket write does not block GetState, Connect or Stop; if Stop closes the
            // socket in between, the write fails inside ConnectedThread.Write and is swallowed
            // there.
            ConnectedThread r;
            lock (stateLock)
            {
                if (state != Loli_bTMgr.STATE_CONNECTED)
                {
                    return;
                }
                r = connectedThread;
            }
            r.Write(buffer, buffer.Length);
        }

        /// <summary>Writes the first length bytes of a command; nothing is written unless connected.</summary>
        public void WriteCommand(byte[] buffer, int length)
        {
            ConnectedThread r;
            lock (stateLock)
            {
                if (state != Loli_bTMgr.STATE_CONNECTED)
                {
                    return;
                }
                r = connectedThread;
            }
            // Math.Min keeps the count within the array: a length of 10 with a 6-byte buffer
            // writes 6 bytes, and a length of 4 writes the first 4.
            r.Write(buffer, Math.Min(length, buffer.Length));
        }

        /// <summary>
        /// Both failure paths leave the service in STATE_NONE and then post MESSAGE_TOAST with a
        /// fixed text; they run on the worker thread that saw the failure.
        /// </summary>
        private void ConnectionFailed()
        {
            IsConnectState = false;
            SetState(Loli_bTMgr.STATE_NONE);
            SendToast("Unable to connect device");
        }

        private void ConnectionLost()
        {
            IsConnectState = false;
            SetState(Loli_bTMgr.STATE_NONE);
            SendToast("Device connection was lost");
        }

        private void SendToast(string text)
        {
            Message msg = handler.ObtainMessage(BluetoothChat.MESSAGE_TOAST);
            Bundle bundle = new Bundle();
            bundle.PutString(BluetoothChat.TOAST, text);
            msg.Data = bundle;
            handler.SendMessage(msg);
        }

        /// <summary>Opens the socket to the device; on success hands it to Connected.</summary>
        private class ConnectThread
        {
            private readonly BluetoothChatService service;
            private readonly BluetoothDevice device;
            private readonly BluetoothSocket socket;
            private readonly Thread thread;

            public ConnectThread(BluetoothChatService service, BluetoothDevice device)
            {
                this.service = service;
                this.device = device;
                try
                {
                    // The socket is created on the caller's thread; if creation throws, socket
                    // stays null, the later socket.Connect in Run throws, and the attempt ends in
                    // ConnectionFailed.
                    socket = device.CreateRfcommSocketToServiceRecord(SPP_UUID);
                }
                catch
                {
                    socket = null;
                }
                thread = new Thread(Run) { IsBackground = true, Name = "ConnectThread" };
            }

            public void Start()
            {
                thread.Start();
            }

            private void Run()
            {
                // Discovery is cancelled before connecting because an ongoing scan slows an RFCOMM
                // connect; with no default adapter this step is skipped.
                BluetoothAdapter adapter = BluetoothAdapter.DefaultAdapter;
                if (adapter != null)
                {
                    adapter.CancelDiscovery();
                }
                try
                {
                    socket.Connect();
                }
                catch
                {
                    // On failure the socket is closed, any error from Close is ignored, and the
                    // attempt is reported once through ConnectionFailed.
                    try
                    {
                        socket.Close();
                    }
                    catch
                    {
                    }
                    service.ConnectionFailed();
                    return;
                }
                lock (service.stateLock)
                {
                    service.connectThread = null;
                }
                service.Connected(socket, device);
            }

            public void Cancel()
            {
                try
                {
                    socket.Close();
                }
                catch
                {
                }
            }
        }

        /// <summary>Reads the printer's replies and writes the commands over an open socket.</summary>
        private class ConnectedThread
        {
            private readonly BluetoothChatService service;
            private readonly BluetoothSocket socket;
            private readonly Stream inStream;
            private readonly Stream outStream;
            private readonly Thread thread;

            public ConnectedThread(BluetoothChatService service, BluetoothSocket socket)
            {
                this.service = service;
                this.socket = socket;
                try
                {
                    // If getting either stream throws, the exception is swallowed and the stream
                    // stays null; Run's first Read then throws and ends in ConnectionLost.
                    inStream = socket.InputStream;
                    outStream = socket.OutputStream;
                }
                catch
                {
                }
                thread = new Thread(Run) { IsBackground = true, Name = "ConnectedThread" };
            }

            public void Start()
            {
                thread.Start();
            }

            private void Run()
            {
                // One 1024-byte buffer is reused for every Read, so each chunk is copied into an
                // exact-size array before posting: a 5-byte reply becomes a 5-element array with
                // arg1 = 5.
                byte[] buffer = new byte[1024];
                while (true)
                {
                    try
                    {
                        int bytes = inStream.Read(buffer, 0, buffer.Length);
                        // A count of zero or less means the stream ended; that case and any read
                        // exception both leave the loop through ConnectionLost, so each reader
                        // posts it once.
                        if (bytes <= 0)
                        {
                            service.ConnectionLost();
                            break;
                        }
                        byte[] data = new byte[bytes];
                        Array.Copy(buffer, data, bytes);
                        service.handler.ObtainMessage(BluetoothChat.MESSAGE_READ, bytes, -1, data).SendToTarget();
                    }
                    catch
                    {
                        service.ConnectionLost();
                        break;
                    }
                }
            }

            public void Write(byte[] buffer, int length)
            {
                try
                {
                    // Flush sends the bytes out at once, and a copy of the written bytes is then
                    // posted as MESSAGE_WRITE with arg1 = length; any exception is swallowed, so a
                    // failed write posts nothing.
                    outStream.Write(buffer, 0, length);
                    outStream.Flush();
                    byte[] data = new byte[length];
                    Array.Copy(buffer, data, length);
                    service.handler.ObtainMessage(BluetoothChat.MESSAGE_WRITE, length, -1, data).SendToTarget();
                }
                catch
                {
                }
            }

            public void Cancel()
            {
                try
                {
                    socket.Close();
                }
                catch
                {
                }
            }
        }
    }
}
