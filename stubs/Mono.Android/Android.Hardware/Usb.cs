// Stand-in for Android.Hardware.Usb: no USB device is plugged into this stand-in phone, so the device
// list is empty and nothing can be opened or asked for permission. (Were a connection open, it would
// write what it is sent to <data folder>/printer/usb-<device>.bin like the Bluetooth printer.)
using System.Collections.Generic;
using System.IO;
using Android.App;

namespace Android.Hardware.Usb
{
    public enum UsbClass { PerInterface = 0, Audio = 1, Comm = 2, Hid = 3, Physica = 5, StillImage = 6, Printer = 7, MassStorage = 8, Hub = 9, CdcData = 10, VendorSpec = 255 }

    public enum UsbAddressing { Out = 0, In = 128, XferControl = 0, XferIsoc = 1, XferBulk = 2, XferInterrupt = 3 }

    public partial class UsbManager : Java.Lang.Object
    {
        public const string ExtraDevice = "device";
        public const string ExtraPermissionGranted = "permission";

        internal static readonly UsbManager Instance = new UsbManager();
        UsbManager() { }

        /// <summary>No devices are attached.</summary>
        public IDictionary<string, UsbDevice> DeviceList => new Dictionary<string, UsbDevice>();
        /// <summary>
        /// Always null here; Android gives a connection, and null only when the device cannot be
        /// opened.
        /// </summary>
        public UsbDeviceConnection OpenDevice(UsbDevice device) => null;
        /// <summary>
        /// Does nothing here; Android asks the user and sends the PendingIntent with the answer.
        /// </summary>
        public void RequestPermission(UsbDevice device, PendingIntent pi) { }
    }

    public partial class UsbDevice : Java.Lang.Object
    {
        UsbDevice() { }
        internal string DeviceName { get; }
        readonly UsbInterface[] interfaces = new UsbInterface[0];
        public int InterfaceCount => interfaces.Length;
        public UsbInterface GetInterface(int index) => interfaces[index];
    }

    public partial class UsbInterface : Java.Lang.Object
    {
        UsbInterface() { }
        readonly UsbEndpoint[] endpoints = new UsbEndpoint[0];
        public UsbClass InterfaceClass { get; }
        public int EndpointCount => endpoints.Length;
        public UsbEndpoint GetEndpoint(int index) => endpoints[index];
    }

    public partial class UsbEndpoint : Java.Lang.Object
    {
        UsbEndpoint() { }
        public UsbAddressing Direction { get; }
        public UsbAddressing Type { get; }
    }

    public partial class UsbDeviceConnection : Java.Lang.Object
    {
        readonly UsbDevice device;
        UsbDeviceConnection(UsbDevice device) { this.device = device; }
        public bool ClaimInterface(UsbInterface intf, bool force) => true;
        public int BulkTransfer(UsbEndpoint endpoint, byte[] buffer, int length, int timeout)
        {
            // Reads from In endpoints give -1 here; Android fills the buffer with what the device
            // sends.
            if (endpoint.Direction != UsbAddressing.Out) return -1;
            var name = device.DeviceName;
            foreach (var c in Path.GetInvalidFileNameChars()) name = name.Replace(c, '_');
            var file = Path.Combine(Host.DataDir, "printer", "usb-" + name + ".bin");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (var f = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite)) f.Write(buffer, 0, length);
            return length;
        }
        public void Close() { }
    }
}
