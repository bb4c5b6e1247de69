/*
 * Finds a printer-class interface on an attached USB device, opens a connection to it and writes
 * raw bytes to its bulk OUT endpoint. UsbAdmin holds the state that every method shares: the
 * recorded device, the open connection and the endpoint that setDevice picks. When no connection
 * can be opened, Openusb and Res ask the system for permission on every attached device. The
 * answer comes back as a broadcast, which Usb_broadcastreceiver hands to setDevice, and setDevice
 * then opens the connection. sendCommand and synchronized report failure for as long as
 * mConnection is null.
 */
namespace AndroidSystem
{
    using System;


    using Android;
    using Android.Content;
    using Android.Util;
    using Android.OS;
    using Android.Views;
    using Android.Content.PM;
    using Android.Hardware.Usb;
    using Android.App;

    public class UsbAdmin
    {
        public const string TAG = "UsbAdmin";


        public UsbManager mUsbManager;//USB管理
        public Context mContext;
        public bool isConnected;

        public UsbDevice mDevice;//USB打印机属性
        public UsbDeviceConnection mConnection;
        public UsbEndpoint mEndpointIntr;
        /// <summary>
        /// Static, so each new UsbAdmin overwrites it; it is the intent broadcast with
        /// ACTION_USB_PERMISSION once a permission request is answered.
        /// </summary>
        public static PendingIntent mPermissionIntent;

        /// <summary>
        /// The same string is used for the pending intent, the intent filter and the receiver's
        /// action check, so the three must match or permission results never arrive.
        /// </summary>
        public const string ACTION_USB_PERMISSION = "com.android.example.USB_PERMISSION";

        private Usb_broadcastreceiver mUsbReceiver;

        public UsbAdmin(Context context)
        {
            // The receiver is given this instance so that a granted permission can call back into
            // setDevice.
            mUsbReceiver = new Usb_broadcastreceiver(this, ACTION_USB_PERMISSION);
            mUsbManager = (UsbManager)context.GetSystemService(Context.UsbService);
            mPermissionIntent = PendingIntent.GetBroadcast(context, 0, new Intent(ACTION_USB_PERMISSION), 0);
            IntentFilter usbfilter = new IntentFilter(ACTION_USB_PERMISSION);
            context.RegisterReceiver(mUsbReceiver, usbfilter);

            isConnected = false;
            mContext = context;

        }


        /// <summary>
        /// Records the device, then looks for the first printer-class interface that has a bulk OUT
        /// endpoint. The inner break leaves j below epcount, and the check after the inner loop
        /// turns that into a break of the outer loop, so i, intf and ep keep the match. If nothing
        /// matches, i ends at interfaceCount and the method returns with mDevice set and the
        /// connection unchanged. On a match it closes any old connection, opens the device and
        /// claims the interface.
        /// </summary>
        public void setDevice(UsbDevice device)
        {

            if (device != null)
            {
                UsbInterface intf = null;
                UsbEndpoint ep = null;
                int interfaceCount = device.InterfaceCount;

                mDevice = device;
                int i;

                for (i = 0; i < interfaceCount; i++)
                {
                    intf = device.GetInterface(i);
                    Log.Error(TAG, "Find the Interface: " + i + " -- " + intf.InterfaceClass.ToString());
                    if (intf.InterfaceClass == UsbClass.Printer) //打印机类型
                    {
                        int epcount = intf.EndpointCount;
                        int j;
                        for (j = 0; j < epcount; j++)
                        {
                            ep = intf.GetEndpoint(j);
                            Log.Error(TAG, "Find the EndPoint: " + j + " -- " + ep.Direction.ToString() + "--" + System.Convert.ToUInt32(ep.Type));
                            // The endpoint type is compared as a number against
                            // UsbSupport.UsbEndpointXferBulk (2), so only bulk host-to-device
                            // endpoints qualify.
                            if (ep.Direction == UsbAddressing.Out
                                && System.Convert.ToUInt32(ep.Type) == UsbSupport.UsbEndpointXferBulk)
                            {
                                Log.Error(TAG, "Find the Interface: " + i + "Find the EndPoint: " + j);
                                break;
                            }
                        }

                        if (j != epcount)
                        {
                            break;
                        }
                    }
                }

                if (i == interfaceCount)
                {
                    Log.Error(TAG, "no interface founded");
                    return;
                }


                mEndpointIntr = ep;

                if (device != null)
                {
                    // The old connection is closed before a new one is opened, so this object
                    // holds at most one open connection.
                    Closeusb();
                    UsbDeviceConnection connection = mUsbManager.OpenDevice(device);
                    // OpenDevice returns null when permission is missing. ClaimInterface with
                    // force true detaches a kernel driver from the interface. Either failure
                    // clears the connection and the flag.
                    if (connection != null && connection.ClaimInterface(intf, true))
                    {

                        Log.Error(TAG, "Open Device Over!");
                        mConnection = connection;
                        isConnected = true;

                    }
                    else
                    {
                        Log.Error(TAG, "Not connect to the Device!");
                        mConnection = null;
                        isConnected = false;
                    }
                }
            }
        }





        /// <summary>
        /// With a known device it first tries to reopen that device directly, and asks for
        /// permission only if this gives no connection or no device is known. Permission answers
        /// arrive later through the receiver, so mConnection may still be null when this returns.
        /// </summary>
        public void Openusb()
        {
            if (mDevice != null)
            {
                setDevice(mDevice);



                if (mConnection == null)
                {


                    foreach (UsbDevice mdevice in mUsbManager.DeviceList.Values)
                    {
                        mUsbManager.RequestPermission(mdevice, mPermissionIntent);
                    }
       
                }

            }
            else {

                foreach (UsbDevice mdevice in mUsbManager.DeviceList.Values)
                {
                    mUsbManager.RequestPermission(mdevice, mPermissionIntent);
                }
 
                   
            }
          

        }


        /// <summary>
        /// Requests permission for every attached device, whatever the current state; grants reach
        /// setDevice through the receiver.
        /// </summary>
        public void Res() {
        
                foreach (UsbDevice mdevice in mUsbManager.DeviceList.Values)
                {
                    mUsbManager.RequestPermission(mdevice, mPermissionIntent);
                }

           


        
        }



        /// <summary>
        /// Does nothing when no connection is open; after it runs, both GetUsbStatus overloads
        /// report the printer as not open.
        /// </summary>
        public void Closeusb()
        {
            if (mConnection != null)
            {
                mConnection.Close();

                mConnection = null;
            }
        }


        /// <summary>
        /// Language true selects Chinese text and false selects English. The checks run in order:
        /// no device recorded, then a device without a connection, then ready.
        /// </summary>
        public string GetUsbStatus(Boolean Language)
        {
            if (mDevice == null)
            {
                if (Language)
                {
                    return "没有发现打印机,请检查数据";
                }
                else {

                    return "no found printer,please check";
                }
               
            }
            else
            {
                if (mConnection == null)
                {
                    if (Language)
                    {
                        return "USB驱动未开启";
                    }
                    else {

                        return "USB not open";
                    }
                  

                }
            }

            if (Language)
            {
                return "打印机就绪";
            }
            else {

                return "printer is ok";
            }
           

        }
        public Boolean GetUsbStatus()
        {
            if (mConnection == null)
            { return false; }

            return true;
        }
        /// <summary>
        /// Sends Content in one bulk transfer with a 10000 ms timeout and reports the outcome
        /// through Result. BulkTransfer returns the bytes sent or a negative value; with no
        /// connection error_no stays -1, so Result is false. Unlike sendCommand, it takes no lock.
        /// </summary>
        public void synchronized(byte[] Content, ref bool Result)
        {



            int error_no = -1;
            if (mConnection != null)
            {
                error_no = mConnection.BulkTransfer(mEndpointIntr, Content, Content.Length, 10000);
            }
            if (error_no < 0)
            {
                Result = false;
                Log.Error(TAG, "发送USB数据失败" + error_no);
            }
            else
            {
                Result = true;

                Log.Error(TAG, "发送数据成功" + error_no + "字节！");
            }

        }

        /// <summary>
        /// Performs the same transfer but returns the outcome, and locks this instance so that
        /// concurrent callers send one buffer at a time. A transfer of 0 bytes still counts as
        /// success.
        /// </summary>
        public virtual bool sendCommand(byte[] Content)
        {
            lock(this)
            {
								
            int status = -1;
            if (mConnection != null)
            {
                status = mConnection.BulkTransfer(mEndpointIntr, Content, Content.Length, 10000);
            }
            if (status < 0)
            {
                Log.Error(TAG, "发送USB数据失败" + status);
                return false;
            }
            else
            {
                Log.Error(TAG, "发送数据成功" + status + "字节！");
                return true;
            }
			
			}
        }

        protected void Dispose(bool disposing)
        {
            mContext.UnregisterReceiver(mUsbReceiver);
        }

    }


    /// <summary>
    /// Numbers compared against Android USB values: 2 is the bulk transfer type, and 0 and 0x80 are
    /// the OUT and IN direction bits of an endpoint address.
    /// </summary>
    public class UsbSupport : Java.Lang.Object
    {
        public const  int UsbEndpointXferBulk = 2;
        public const int UsbDirOut = 0;
        public const int UsbDirIn = 0x80;
    }


    public class Usb_broadcastreceiver : BroadcastReceiver
    {
        public UsbAdmin UAdmin;
        public string ACTION_USB_PERMISSION = "";

        public Usb_broadcastreceiver(UsbAdmin _UAdmin ,string ACtion) {

            UAdmin = _UAdmin;
            ACTION_USB_PERMISSION = ACtion;
        }

        /// <summary>
        /// A grant that carries a device goes to setDevice, which opens the connection. A grant
        /// without a device closes the connection and clears mDevice, because device is null on
        /// that path. A denial is only logged.
        /// </summary>
        public void synchronized (Intent intent)
        {


            UsbDevice device = (UsbDevice)intent.GetParcelableExtra(UsbManager.ExtraDevice);
            if (intent.GetBooleanExtra(UsbManager.ExtraPermissionGranted, false))
            {

                if (device != null)
                {
                    UAdmin.setDevice(device);
                }
                else
                {
                    UAdmin.Closeusb();
                    UAdmin.mDevice = device;
                }

            }
            else
            {
                Log.Error(UsbAdmin.TAG, "permission denied for device " + device);


            }

        }

        /// <summary>
        /// Ignores every intent whose action differs from the string given to the constructor.
        /// </summary>
        public override void OnReceive(Context context, Intent intent)
        {
            string action = intent.Action;
            if (ACTION_USB_PERMISSION.Equals(action))
            {
                synchronized(intent);
            }
        }
  
    }

}
