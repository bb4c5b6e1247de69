// Stand-in for Android.Bluetooth: one adapter, switched on, with one paired printer (its name and address
// from the settings ANDROID_BT_PRINTER and ANDROID_BT_PRINTER_ADDRESS). Discovery "finds" that printer.
// A socket to any device connects, and every byte written to its OutputStream is appended to the file
// <data folder>/printer/<device name>.bin, so a try can check what was sent; its InputStream never
// yields a byte (a read waits until the socket is closed).
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;

namespace Android.Bluetooth
{
    public enum Bond { None = 10, Bonding = 11, Bonded = 12 }

    public sealed partial class BluetoothAdapter : Java.Lang.Object
    {
        public const string ActionDiscoveryFinished = "android.bluetooth.adapter.action.DISCOVERY_FINISHED";

        static readonly System.Lazy<BluetoothAdapter> instance = new System.Lazy<BluetoothAdapter>(() => new BluetoothAdapter());
        readonly List<BluetoothDevice> bonded = new List<BluetoothDevice>();
        volatile bool enabled = true;

        BluetoothAdapter()
        {
            bonded.Add(new BluetoothDevice(
                Hardware.DeviceSettings.Get("ANDROID_BT_PRINTER", "BT-Printer"),
                Hardware.DeviceSettings.Get("ANDROID_BT_PRINTER_ADDRESS", "00:11:22:33:44:55").ToUpperInvariant(),
                Bond.Bonded));
        }

        /// <summary>The phone's adapter. This stand-in phone always has one.</summary>
        public static BluetoothAdapter DefaultAdapter => instance.Value;

        public bool IsEnabled => enabled;
        public bool IsDiscovering { get; private set; }
        public bool Enable() { enabled = true; return true; }
        public bool Disable() { enabled = false; IsDiscovering = false; return true; }

        /// <summary>The paired devices (none while the adapter is off, as on Android).</summary>
        public ICollection<BluetoothDevice> BondedDevices => enabled ? bonded.ToList() : new List<BluetoothDevice>();

        public BluetoothDevice GetRemoteDevice(string address)
        {
            if (address == null || !System.Text.RegularExpressions.Regex.IsMatch(address, "^([0-9A-F]{2}:){5}[0-9A-F]{2}$"))
                throw new Java.Lang.IllegalArgumentException(address + " is not a valid Bluetooth address");
            return bonded.FirstOrDefault(d => d.Address == address) ?? new BluetoothDevice(null, address, Bond.None);
        }

        /// <summary>Starts a scan that finds the printer: ACTION_FOUND for it, then DISCOVERY_FINISHED,
        /// delivered to the app's receivers.</summary>
        public bool StartDiscovery()
        {
            if (!enabled) return false;
            IsDiscovering = true;
            var app = Host.ApplicationContext;
            foreach (var device in BondedDevices)
            {
                var found = new Intent(BluetoothDevice.ActionFound);
                var extras = new Android.OS.Bundle();
                extras.Put(BluetoothDevice.ExtraDevice, device);
                found.PutExtras(extras);
                app.SendBroadcast(found);
            }
            app.SendBroadcast(new Intent(ActionDiscoveryFinished));
            Android.OS.Looper.MainLooper.Post(() => IsDiscovering = false);
            return true;
        }

        public bool CancelDiscovery() { IsDiscovering = false; return enabled; }
    }

    public sealed partial class BluetoothDevice : Java.Lang.Object
    {
        public const string ActionFound = "android.bluetooth.device.action.FOUND";
        public const string ExtraDevice = "android.bluetooth.device.extra.DEVICE";

        internal BluetoothDevice(string name, string address, Bond bond) { Name = name; Address = address; BondState = bond; }

        public string Name { get; }
        public string Address { get; }
        public Bond BondState { get; }

        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this);

        /// <summary>The file that the stand-in printer behind this device writes what it receives to:
        /// &lt;data folder&gt;/printer/&lt;name, or address with '-' for ':'&gt;.bin.</summary>
        internal string PrinterFile
        {
            get
            {
                var name = string.IsNullOrEmpty(Name) ? Address.Replace(':', '-') : Name;
                foreach (var c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
                return Path.Combine(Host.DataDir, "printer", name + ".bin");
            }
        }
    }

    public sealed partial class BluetoothSocket : Java.Lang.Object
    {
        readonly ManualResetEventSlim closed = new ManualResetEventSlim(false);
        readonly BluetoothDevice device;
        Stream output, input;

        internal BluetoothSocket(BluetoothDevice device) { this.device = device; }

        public bool IsConnected { get; private set; }

        /// <summary>Connects to the stand-in printer; fails while the adapter is off or after Close.</summary>
        public void Connect()
        {
            if (closed.IsSet) throw new IOException("socket closed");
            if (!BluetoothAdapter.DefaultAdapter.IsEnabled) throw new IOException("Bluetooth is off");
            IsConnected = true;
        }

        public Stream OutputStream => output ??= new PrinterStream(this);
        public Stream InputStream => input ??= new SilentStream(this);

        public void Close()
        {
            IsConnected = false;
            closed.Set();
        }

        void CheckConnected()
        {
            if (!IsConnected) throw new IOException(closed.IsSet ? "socket closed" : "socket not connected");
        }

        /// <summary>Appends everything written to the device's printer file.</summary>
        sealed class PrinterStream : Stream
        {
            static readonly object fileGate = new object();
            readonly BluetoothSocket socket;
            public PrinterStream(BluetoothSocket socket) { this.socket = socket; }
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new System.NotSupportedException();
            public override long Position { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
            public override void SetLength(long value) => throw new System.NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count)
            {
                socket.CheckConnected();
                var file = socket.device.PrinterFile;
                lock (fileGate)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    using var f = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
                    f.Write(buffer, offset, count);
                }
            }
        }

        /// <summary>The printer never answers: a read waits until the socket is closed, then fails.</summary>
        sealed class SilentStream : Stream
        {
            readonly BluetoothSocket socket;
            public SilentStream(BluetoothSocket socket) { this.socket = socket; }
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Length => throw new System.NotSupportedException();
            public override long Position { get => throw new System.NotSupportedException(); set => throw new System.NotSupportedException(); }
            public override void Flush() { }
            public override int Read(byte[] buffer, int offset, int count)
            {
                socket.CheckConnected();
                socket.closed.Wait();
                throw new IOException("socket closed");
            }
            public override long Seek(long offset, SeekOrigin origin) => throw new System.NotSupportedException();
            public override void SetLength(long value) => throw new System.NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new System.NotSupportedException();
        }
    }
}
