// Stand-in for Android.Hardware.Usb: no USB device is plugged into this stand-in phone, so the device
// list is empty and nothing can be opened. A connection (were one opened) would write what it is sent to
// <data folder>/printer/usb-<device>.bin like the Bluetooth printer.
using System.Collections.Generic;
using System.IO;
using Android.App;
using Android.Content;

namespace Android.Hardware.Usb
{
    public enum UsbClass { PerInterface = 0, Audio = 1, Comm = 2, Hid = 3, Physica = 5, StillImage = 6, Printer = 7, MassStorage = 8, Hub = 9, CdcData = 10, VendorSpec = 255 }

    public enum UsbAddressing { Out = 0, In = 128, XferControl = 0, XferIsoc = 1, XferBulk = 2, XferInterrupt = 3, DirMask = 128, NumberMask = 15, XferTypeMask = 3 }

    public partial class UsbManager : Java.Lang.Object
    {
        public const string ActionUsbDeviceAttached = "android.hardware.usb.action.USB_DEVICE_ATTACHED";
        public const string ActionUsbDeviceDetached = "android.hardware.usb.action.USB_DEVICE_DETACHED";
        public const string ExtraDevice = "device";
        public const string ExtraPermissionGranted = "permission";

        internal static readonly UsbManager Instance = new UsbManager();
        UsbManager() { }

        /// <summary>No devices are attached.</summary>
        public IDictionary<string, UsbDevice> DeviceList => new Dictionary<string, UsbDevice>();
        public bool HasPermission(UsbDevice device) => false;
        public UsbDeviceConnection OpenDevice(UsbDevice device) => null;
    }

    public partial class UsbDevice : Java.Lang.Object
    {
        internal UsbDevice(string deviceName, params UsbInterface[] interfaces) { DeviceName = deviceName; this.interfaces = interfaces; }
        readonly UsbInterface[] interfaces;
        public string DeviceName { get; }
        public int DeviceId => DeviceName.GetHashCode() & 0xFFFF;
        public int VendorId => 0;
        public int ProductId => 0;
        public int InterfaceCount => interfaces.Length;
        public UsbInterface GetInterface(int index) => interfaces[index];
        public override string ToString() => "UsbDevice[" + DeviceName + "]";
    }

    public partial class UsbInterface : Java.Lang.Object
    {
        internal UsbInterface(UsbClass interfaceClass, params UsbEndpoint[] endpoints) { InterfaceClass = interfaceClass; this.endpoints = endpoints; }
        readonly UsbEndpoint[] endpoints;
        public int Id => 0;
        public UsbClass InterfaceClass { get; }
        public int EndpointCount => endpoints.Length;
        public UsbEndpoint GetEndpoint(int index) => endpoints[index];
    }

    public partial class UsbEndpoint : Java.Lang.Object
    {
        internal UsbEndpoint(UsbAddressing direction, UsbAddressing type) { Direction = direction; Type = type; }
        public UsbAddressing Direction { get; }
        public UsbAddressing Type { get; }
        public int MaxPacketSize => 512;
    }

    public partial class UsbDeviceConnection : Java.Lang.Object
    {
        readonly UsbDevice device;
        internal UsbDeviceConnection(UsbDevice device) { this.device = device; }
        public bool ClaimInterface(UsbInterface intf, bool force) => true;
        public bool ReleaseInterface(UsbInterface intf) => true;
        public int BulkTransfer(UsbEndpoint endpoint, byte[] buffer, int length, int timeout)
        {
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
