/*
 * Lets the user pick a Bluetooth printer. OnCreate gets the default adapter, and OnStart either
 * asks the system to turn Bluetooth on (request code 2) or calls setupChat; OnActivityResult calls
 * setupChat once the user agrees. setupChat fills the paired list and registers one Receiver that
 * adds unpaired devices found during a scan to the second list. The scan button starts discovery
 * plus a one-second TimerTask_Bill that stops it after about 20 seconds. Tapping any row asks for
 * confirmation, may switch the adapter off and on once, saves the chosen name and puts a new
 * BluetoothChat into shared global state.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Bluetooth;
using Android.Widget;
using Android.Views;
using Java.Util;
namespace FentaRix
{
    [Activity(Label = "蓝牙设备配对", Icon = "@drawable/BlueTooth")]
    public class BlueToothActivity : Activity
    {
        /// <summary>
        /// Both adapters are static so the nested Receiver, which only keeps an Activity reference,
        /// can add rows to them; setupChat replaces them on every call.
        /// </summary>
        private static ArrayAdapter<string> mPairedDevicesArrayAdapter;
        private static ArrayAdapter<string> mNewDevicesArrayAdapter;
        public Receiver receiver;
        public static TextView Text_New;
        /// <summary>
        /// Counts ticks of TimerTask_Bill and is reset to 0 by its constructor. With a delay of 0
        /// and a period of 1000 ms, runs at 0 s to 20 s push it from 1 to 21, so the run at about
        /// 20 s is the first above 20 and stops the scan.
        /// </summary>
        public static int Timer_SS = 0;
        /// <summary>
        /// Replaced on every scan, because a cancelled Java Timer cannot schedule new tasks.
        /// </summary>
        public static Timer Search_Timer = new Timer();
        public ListView ListView_New_Devices;
        public static BluetoothAdapter Blue_DefAdapter;
        /// <summary>
        /// Holds the same "name\naddress" keys as the new-device rows, so repeated ActionFound
        /// broadcasts for one device add only one row; doDiscovery clears it per scan.
        /// </summary>
        private static List<string> SearchResult_Names = new List<string>();

        protected override void OnCreate(Bundle bundle)
        {
            Global_Variables.FunctionSet.SetStartActivityAnimation(this); 
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.Bluetooth_Pair);
            this.RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
            try
            {
                Button button = FindViewById<Button>(Resource.Id.New_Bluetooth_BtnLeft);
                button.Click += this.btnleft_Click;
                Blue_DefAdapter = BluetoothAdapter.DefaultAdapter;
                // A null default adapter means the device has no Bluetooth, so the user gets a
                // toast and the activity finishes.
                if (Blue_DefAdapter == null)
                {
                    var toast = Toast.MakeText(this, "Bluetooth is not available", ToastLength.Long);
                    toast.Show();
                    Finish();
                }
            }
            catch (Exception e)
            {
            }
        }

        protected override void OnStart()
        {
            try
            {
                base.OnStart();
                // While Bluetooth is off, the lists wait for OnActivityResult with request code 2;
                // otherwise they are built straight away.
                if (!Blue_DefAdapter.IsEnabled)
                {
                    Intent intent = new Intent("android.bluetooth.adapter.action.REQUEST_ENABLE");
                    StartActivityForResult(intent, 2);
                }
                else
                {
                    this.setupChat();
                }
            }
            catch (Exception e)
            {
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            try
            {
                // Only an accepted enable request builds the lists and the receiver; a refusal
                // leaves both lists unset.
                if (requestCode == 2 && resultCode == Result.Ok)
                {
                    this.setupChat();
                }
            }
            catch (Exception e)
            {
            }
        }

        private void setupChat()
        {
            try
            {
                mPairedDevicesArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.Bluetooth_ItemName);
                mNewDevicesArrayAdapter = new ArrayAdapter<string>(this, Resource.Layout.Bluetooth_ItemName);
                ListView listView = FindViewById<ListView>(Resource.Id.Bluetooth_Paired_devices);
                ListView_New_Devices = FindViewById<ListView>(Resource.Id.Bluetooth_New_devices);
                Button button = FindViewById<Button>(Resource.Id.Bluetooth_Btn_scan);
                Text_New = FindViewById<TextView>(Resource.Id.Bluetooth_title_new_devices);

                listView.Adapter = mPairedDevicesArrayAdapter;
                // Removing each handler before adding it keeps exactly one subscription when
                // setupChat runs more than once, for example when OnStart runs again after the
                // activity returns to the foreground.
                listView.ItemClick -= this.ItemClick;
                listView.ItemClick += this.ItemClick;
                ListView_New_Devices.Adapter = mNewDevicesArrayAdapter;
                ListView_New_Devices.ItemClick -= this.ItemClick;
                ListView_New_Devices.ItemClick += this.ItemClick;
                button.Click -= this.Btn_search_Click;
                button.Click += this.Btn_search_Click;

                // Rows are written as "name\naddress"; ItemClick splits on that newline to get the
                // name and the address.
                ICollection<BluetoothDevice> pairedDevices = Blue_DefAdapter.BondedDevices;
                if (pairedDevices.Count > 0)
                {
                    FindViewById<View>(Resource.Id.title_paired_devices).Visibility = ViewStates.Visible;
                    foreach (BluetoothDevice device in pairedDevices)
                    {
                        String name = device.Name;
                        String mac = device.Address;
                        mPairedDevicesArrayAdapter.Add(name + "\n" + mac);
                    }
                }
                // The old receiver is unregistered before being replaced, so found-device
                // broadcasts never reach two receivers.
                if (this.receiver != null)
                {
                    this.UnregisterReceiver(this.receiver);
                }
                this.receiver = new Receiver(this);
                // One receiver is registered twice, once per action; the single UnregisterReceiver
                // call in OnDestroy or setupChat removes both registrations.
                IntentFilter intentFilter = new IntentFilter(Android.Bluetooth.BluetoothDevice.ActionFound);
                this.RegisterReceiver(this.receiver, intentFilter);
                intentFilter = new IntentFilter(Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished);
                this.RegisterReceiver(this.receiver, intentFilter);
            }
            catch (Exception e)
            {
            }
        }

        private void btnleft_Click(object sender, EventArgs e)
        {
            Finish();
        }

        private void Btn_search_Click(object sender, EventArgs e)
        {
            doDiscovery();
        }

        /// <summary>
        /// Handles the two scan broadcasts. It writes only to the static adapters and the name
        /// list, and uses mChat just for title and progress changes.
        /// </summary>
        public class Receiver : BroadcastReceiver
        {
            private Activity mChat;
            public Receiver(Activity chat)
            {
                mChat = chat;
            }

            public override void OnReceive(Context context, Intent intent)
            {
                try
                {
                    String action = intent.Action;

                    if (action == Android.Bluetooth.BluetoothDevice.ActionFound)
                    {
                        BluetoothDevice device = (BluetoothDevice)intent.GetParcelableExtra(Android.Bluetooth.BluetoothDevice.ExtraDevice);
                        // Bonded devices are skipped because the paired list already shows them.
                        // The "" + device.Name turns a null name into an empty string, so an
                        // unnamed device's key is just a newline followed by its address.
                        if (device.BondState != Bond.Bonded && !SearchResult_Names.Contains(("" + device.Name) + "\n" + device.Address))
                        {
                            mNewDevicesArrayAdapter.Add(("" + device.Name) + "\n" + device.Address);
                            SearchResult_Names.Add(("" + device.Name) + "\n" + device.Address);
                        }
                    }
                    else if (action == Android.Bluetooth.BluetoothAdapter.ActionDiscoveryFinished)
                    {
                        // When discovery ends, the progress indicator is hidden and the title is
                        // set to the select-device string.
                        mChat.SetProgressBarIndeterminateVisibility(false);
                        mChat.SetTitle(Resource.String.select_device);
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        private void ItemClick(object sender, AdapterView.ItemClickEventArgs args)	
        {
            try
            {
                // Picking any row, paired or new, stops a running scan and resets the status text
                // first.
                Blue_DefAdapter.CancelDiscovery();
                BlueToothActivity.Text_New.Text = "未找到设备或点击重新搜索。";
                // Str[0] is the device name shown in the dialog and saved; Str[1] is the address
                // passed to GetRemoteDevice.
                String info = ((TextView)args.View).Text.ToString();
                string[] Str = info.Split('\n');

                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetMessage("你确定选择\r\n" + Str[0].Trim() + "?\r\n请确保该打印机已经打开及处于正常工作状态，按“仍要继续重连”重连蓝牙设备。");
                dialog.SetButton1("取消", new System.EventHandler((o, e) =>
                    {
                    }));
                dialog.SetButton2("仍要继续重连", new System.EventHandler((o, e) =>
                    {
                        // The global flag limits the off-and-on cycle with its 1000 ms and 2500 ms
                        // sleeps to the first confirmation while that flag stays true.
                        if (!Global_Variables.Blue_DefAdapter_IsOpen)
                        {
                            Global_Variables.Blue_DefAdapter_IsOpen = true;
                            try
                            {
                                Blue_DefAdapter.Disable();
                                Android.OS.SystemClock.Sleep(1000);
                            }
                            catch (Exception ex)
                            {
                            }
                            try
                            {
                                Blue_DefAdapter.Enable();
                                Android.OS.SystemClock.Sleep(2500);
                            }
                            catch (Exception ex)
                            {
                            }
                        }
                        try
                        {
                            // GetRemoteDevice throws for a malformed address; the catch then skips
                            // saving the name and the activity stays open.
                            BluetoothDevice device = Blue_DefAdapter.GetRemoteDevice(Str[1].Trim());
                            Global_Variables.CommonVariable.Last_Printer_Name = Str[0].Trim();
                            // Stored under "printer_name" as well as in the shared variable.
                            Global_Variables.FunctionSet.SaveLoginSetValue(this, "printer_name", Global_Variables.CommonVariable.Last_Printer_Name);
                            try
                            {
                                // Both shared objects are cleared before the new BluetoothChat is
                                // built. It gets the application context, so it can outlive this
                                // activity.
                                Global_Variables.CommonVariable.BlueTooth_chatService = null; 
                                Global_Variables.CommonVariable.Bluetooth_Print = null;
                            }
                            catch(Exception ex)	
                            {
                            }
                            Global_Variables.CommonVariable.Bluetooth_Print = new BluetoothChat(this.ApplicationContext);
                            this.Finish();
                        }
                        catch (Exception ex)
                        {
                        }
                    }));
                dialog.Show();
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// 搜索设备
        /// </summary>
        private void doDiscovery()
        {
            try
            {
                // The key list and the rows are cleared together so duplicate checks start empty
                // for each scan.
                SearchResult_Names.Clear();
                mNewDevicesArrayAdapter.Clear();
                SetProgressBarIndeterminateVisibility(true);
                BlueToothActivity.Text_New.Text = "正在搜索蓝牙设备...";
                // A scan that is already running is cancelled, so StartDiscovery always begins a
                // fresh one.
                if (Blue_DefAdapter.IsDiscovering)
                {
                    Blue_DefAdapter.CancelDiscovery();
                }
                Blue_DefAdapter.StartDiscovery();
                // Cancelling the previous timer leaves only one counter running; the new task's
                // constructor resets Timer_SS to 0.
                BlueToothActivity.Search_Timer.Cancel();
                BlueToothActivity.Search_Timer = new Timer();
                BlueToothActivity.TimerTask_Bill Bill_Timer = new BlueToothActivity.TimerTask_Bill(this);
                BlueToothActivity.Search_Timer.Schedule(Bill_Timer, 0, 1000);
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Timer task that counts seconds in the shared Timer_SS and ends a scan that runs too
        /// long.
        /// </summary>
        public class TimerTask_Bill : TimerTask
        {
            public Activity _Activity;
            public TimerTask_Bill(Activity M_Activity)
            {
                _Activity = M_Activity;
                BlueToothActivity.Timer_SS = 0;
            }

            public override void Run()
            {
                try
                {
                    BlueToothActivity.Timer_SS++;
                    if (BlueToothActivity.Timer_SS > 20)
                    {
                        // Run executes on the timer thread, so stopping discovery, cancelling the
                        // timer and setting the TextView are posted to the UI thread.
                        _Activity.RunOnUiThread(delegate()
                        {
                            BlueToothActivity.Blue_DefAdapter.CancelDiscovery();
                            BlueToothActivity.Search_Timer.Cancel();
                            BlueToothActivity.Text_New.Text = "未找到设备或点击重新搜索。";
                        });
                    }
                }
                catch (Exception e)
                {
                }
            }
        }

        /// <summary>
        /// Cancels any scan and removes the receiver; the receiver exists only if setupChat ran.
        /// </summary>
        protected override void OnDestroy()
        {
            try
            {
                base.OnDestroy();
                if (Blue_DefAdapter != null)
                {
                    Blue_DefAdapter.CancelDiscovery();
                }
                if (this.receiver != null)
                {
                    this.UnregisterReceiver(this.receiver);
                }
            }
            catch (Exception e)
            {
            }
        }
    }
}
