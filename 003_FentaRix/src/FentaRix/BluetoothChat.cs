/*
 * Connects to a paired Bluetooth printer and sends bills to it. The constructor picks a paired
 * device and connects through one chat service that is stored in CommonVariable and shared by
 * every instance. Set_PrintMessage and Clear__PrintMessage hold or reset the bill ID and the
 * master and detail tables. GRF_Print parses a report template file and draws it with the JSON
 * data it is given. Bluetooth_Print checks that the shared service is still connected, then sends
 * the work to a print method chosen by printer type.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Java.IO;
using Java.Lang;
using Java.Util;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;

namespace FentaRix
{
    using static Global_Variables;

    public partial class BluetoothChat
    {

        /// <summary>
        /// Context from the constructor. It is used for the toasts and passed to the shared chat
        /// service when that service is first created.
        /// </summary>
        public Context content;
        public string readMessage = "";
        public string readMessage_ALL = "";
        /// <summary>
        /// Codes that tell message kinds apart: state change, read, write, device name and toast.
        /// </summary>
        public const int MESSAGE_STATE_CHANGE = 1;
        public const int MESSAGE_READ = 2;
        public const int MESSAGE_WRITE = 3;
        public const int MESSAGE_DEVICE_NAME = 4;
        public const int MESSAGE_TOAST = 5;
        public const string DEVICE_NAME = "device_name";
        public const string TOAST = "toast";
        // Layout Views
        protected TextView title;
        ListView Print_messageListview;
        EditText Print_et;
        Button btn_Print;
        Button btn_Clear;
        Button Print_btn_Back;

        // Name of the connected device
        protected string connectedDeviceName = null;
        // Array adapter for the conversation thread
        protected ArrayAdapter<string> conversationArrayAdapter;
        // String buffer for outgoing messages
        private Java.Lang.StringBuffer outStringBuffer;



        // Local Bluetooth adapter
        private BluetoothAdapter bluetoothAdapter;

        /// <summary>
        /// Bill ID for the print content. Set_PrintMessage sets it and Clear__PrintMessage resets
        /// it to empty.
        /// </summary>
        string rpt_ID = "";

        /// <summary>
        /// Master and detail tables for printing. Clear__PrintMessage replaces them with new empty
        /// tables rather than null.
        /// </summary>
        private DataTable M_Table;
        private DataTable D_Table;
        private string GoodsID_ColumnName = "";

        #region-------------↓延伸點程式區↓-------------


        public event EventHandler Print_AfterRun;

        #endregion-------------↑延伸點程式區↑-------------

        /// <summary>
        /// Stops the shared chat service if one exists. Any exception is swallowed, so callers
        /// never see a failure here.
        /// </summary>
        public  void  Stop_chatService()
        {
            try
            {
                if (CommonVariable.BlueTooth_chatService != null)
                {
                    CommonVariable.BlueTooth_chatService.Stop();
                }
            }
            catch
            {
            }

        }

        #region--------↓清除打印內容↓---------
        public void Clear__PrintMessage()
        {
            rpt_ID = "";
            M_Table = new DataTable();
            D_Table = new DataTable();
            GoodsID_ColumnName = "";
        }
        #endregion--------↑清除打印內容↑---------

        #region--------↓設定打印內容↓---------
        /// <summary>
        /// Keeps references to the caller's tables. DataTable is a reference type, so changes the
        /// caller makes to them later show up here.
        /// </summary>
        public void Set_PrintMessage(string _BillName, string _XML_BillID, DataTable _M_Table, DataTable _D_Table, string _GoodsID_ColumnName)
        {
            rpt_ID = _XML_BillID;
            this.M_Table = _M_Table;
            this.D_Table = _D_Table;
            GoodsID_ColumnName = _GoodsID_ColumnName;
        }

        #endregion--------↑設定打印內容↑---------

        #region--------↓打印格焙機ㄦ↓---------
        /// <summary>
        /// Needs the adapter found by the constructor. Parameter_Data must be a JSON object and
        /// Detailed_Data a JSON array. Either one may be null, and it is then passed to the drawer
        /// as null.
        /// </summary>
        public bool GRF_Print(Context context, string Parameter_Data, string Detailed_Data, string Print_BillName, int Print_Count, string GRF_FileName, int DPI, string PrintInstructionType, bool IsDebug, bool IsRotate, bool IsMM, bool IsPriceTag = true, bool _IsDrawingLine = true, bool _PrinterSize = false)
        {
            try
            {
                if (bluetoothAdapter == null)
                {
                    return false;
                }

                JObject Param = null;
                if (Parameter_Data != null)
                {
                    // If the JSON is not an object, the cast throws. The outer catch then makes
                    // the method return false.
                    Param = (JObject)JsonConvert.DeserializeObject(Parameter_Data);

                }
                JArray Detailed = null;

                if (Detailed_Data != null)
                {
                    Detailed = (JArray)JsonConvert.DeserializeObject(Detailed_Data);

                }
                // Example: GRF_FileName "Label" gives CE_FileAddress_Path +
                // "/aspx/GridReport/Label.grf". A name that contains "aspx" is used as given, with
                // no ".grf" added.
                string sFileName = CommonVariable.CE_FileAddress_Path + "/aspx/GridReport/" + GRF_FileName + ".grf";

                if (GRF_FileName.Contains("aspx"))
                {
                    sFileName = CommonVariable.CE_FileAddress_Path + "/aspx/GridReport/" + GRF_FileName;
                }
                GridParser pp = new GridParser(sFileName);
                try
                {
                    GridReport gr = pp.parse();
                    // Draws the parsed report with the JSON data and the layout options: DPI,
                    // rotation, millimetre units, line drawing and printer size. Print_Count is
                    // passed on to the drawer.
                    GridDrawer drawer = new GridDrawer(context, gr, Param, null, Detailed, PrintInstructionType, IsPriceTag, DPI, _IsDrawingLine, _PrinterSize
                        , IsDebug, Print_Count, null, false, IsRotate, IsMM);
                    drawer.draw();
                    drawer.dispose();
                    pp.dispose();

                }
                catch (Java.Lang.Exception e)
                {
                    e.PrintStackTrace();
                    return false;
                }
                // Reaches true only when parsing and drawing completed. False comes from a Java
                // exception while parsing or drawing, a missing adapter or another exception, such
                // as a bad JSON cast.
                return true;
            }
            catch
            {
                return false;
            }
        }
        #endregion--------↑打印格焙機ㄦ↓---------

        /// <summary>
        /// Looks up the adapter and tries to connect to a printer. If there is no adapter, or it is
        /// switched off, it shows a toast and returns without connecting. Any later exception is
        /// swallowed.
        /// </summary>
        public BluetoothChat(Context _content)
        {

            content = _content;
            try
            {
                // Get local Bluetooth adapter
                bluetoothAdapter = BluetoothAdapter.DefaultAdapter;
                // If the adapter is null, then Bluetooth is not supported
                if (bluetoothAdapter == null)
                {

                    Toast.MakeText(content, "Bluetooth is not available", ToastLength.Long).Show();
                    return;
                }

                if (!bluetoothAdapter.IsEnabled)
                {
                    Toast.MakeText(content, "Bluetooth is not available", ToastLength.Long).Show();
                    return;
                }



                // Initialize the BluetoothChatService to perform bluetooth connections

                string PrinterType = "";

                // An empty print type defaults to "SP540", and "P02Pro" is treated as "SP311" when
                // choosing a device.
                PrinterType = Struct_Print_Data.PrintType;

                if (PrinterType == "")
                {
                    PrinterType = "SP540";
                }

                if (PrinterType == "P02Pro")
                {
                    PrinterType = "SP311";
                }

                // The service is created only once and kept in CommonVariable. Later instances
                // reuse it, so its handler stays bound to the first BluetoothChat created.
                if (CommonVariable.BlueTooth_chatService == null)
                {
                    CommonVariable.BlueTooth_chatService = new BluetoothChatService(content, new MyHandler(this));
                }

                if (bluetoothAdapter != null)
                {
                    var pairedDevices = bluetoothAdapter.BondedDevices;

                    // Device choice, in order: a paired device whose name matches
                    // Last_Printer_Name, ignoring case. Then a device matching the print type.
                    // Then the first paired device in the known model list. Last, the first paired
                    // device of all.
                    if (pairedDevices.Count > 0)
                    {
                        // Known model names, upper-cased so they can be compared with upper-cased
                        // device names.
                        string PrinterTypeS = "SP540,SP420,SP311";
                        List<string> PPS = new List<string> { };
                        foreach (string P in PrinterTypeS.Split(new string[] { "," }, StringSplitOptions.None))
                        {
                            PPS.Add(P.ToUpper());
                        }

                        bool IsFindS = false;

                        // A remembered printer name wins over the print type. An empty name skips
                        // this step.
                        if (Global_Variables.CommonVariable.Last_Printer_Name != "")
                        {
                            foreach (var device in pairedDevices)
                            {
                                var deviceName = device.Name;
                                var deviceMacAddress = device.Address;


                                if (deviceName.ToUpper() == Global_Variables.CommonVariable.Last_Printer_Name.ToUpper())
                                {
                                    CommonVariable.BlueTooth_chatService.Connect(device);
                                    IsFindS = true;
                                    break;
                                }
                            }
                        }

                        if (!IsFindS)
                        {
                            BluetoothDevice FindSP250Device = null;
                            BluetoothDevice FindDefaultDevices = null;
                            bool IsFind = false;
                            foreach (var device in pairedDevices)
                            {
                                var deviceName = device.Name;
                                var deviceMacAddress = device.Address;
                                // The first device seen is kept as the last fallback. Because
                                // Count is above zero, it is never null by the time the fallback
                                // runs.
                                if (FindDefaultDevices == null)
                                {
                                    FindDefaultDevices = device;
                                }

                                // Keeps only the first paired device whose upper-cased name is one
                                // of SP540, SP420 or SP311.
                                if (FindSP250Device == null && PPS.Contains(deviceName.ToUpper()))
                                {
                                    FindSP250Device = device;

                                }

                                // For any "SP" print type, the first device whose name starts with
                                // "SP" is taken, whatever the model. For example, type "SP311"
                                // will connect to a device named "SP540" if that device comes
                                // first. A device name shorter than two characters makes Substring
                                // throw, and the outer catch then ends the search with no
                                // connection.
                                if (PrinterType.Substring(0, 2) == "SP")
                                {
                                    if (deviceName.Substring(0, 2) == "SP")
                                    {
                                        IsFind = true;
                                        CommonVariable.BlueTooth_chatService.Connect(device);


                                        break;
                                    }
                                }
                                else
                                {
                                    // Other print types need the whole device name to match,
                                    // ignoring case.
                                    if (deviceName.ToUpper() == PrinterType.ToUpper())
                                    {
                                        IsFind = true;
                                        CommonVariable.BlueTooth_chatService.Connect(device);


                                        break;
                                    }
                                }
                            }

                            // No match by type, so connect to a known model if one was seen,
                            // otherwise to the first paired device.
                            if (!IsFind)
                            {
                                if (FindSP250Device == null)
                                {
                                    CommonVariable.BlueTooth_chatService.Connect(FindDefaultDevices);
                                }
                                else
                                {
                                    CommonVariable.BlueTooth_chatService.Connect(FindSP250Device);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// Returns false right away, after an error message, when the shared service exists but is
        /// not connected. If there is no service at all, printing is still tried. Any exception
        /// leaves the result false.
        /// </summary>
        public bool Bluetooth_Print(string PrinterType, string Print_BillName)
        {
            bool IsPrint = false;
            try
            {
                if (Global_Variables.CommonVariable.BlueTooth_chatService != null)
                {
                    if (!Global_Variables.CommonVariable.BlueTooth_chatService.IsConnectState)
                    {
                        Global_Variables.FunctionSet.MessgeError(null, null, "NO", "", "藍牙物件已斷線", false);
                        return false;
                    }
                }

                // "SP540" goes to SP300_Print. "XT4131A", "P02Pro" and "SP311" share
                // XT4131A_Print. "ZJ-800" and "SP420" go to ZJ_800_Print. "ESC_Other" goes to
                // ESC_Other_Print. "Other" and any unknown type go to Other_Print.
                switch (PrinterType)
                {

                    case "SP540":
                        IsPrint = SP300_Print(Print_BillName);
                        break;
                    case "XT4131A":
                    case "P02Pro":
                    case "SP311":
                        IsPrint = XT4131A_Print(Print_BillName);
                        break;
                    case "Other":
                        IsPrint = Other_Print(Print_BillName);
                        break;
                    case "ZJ-800":
                    case "SP420":
                        IsPrint = ZJ_800_Print(Print_BillName);
                        break;
                    case "ESC_Other":
                        IsPrint = ESC_Other_Print(Print_BillName);
                        break;

                    default:
                        IsPrint = Other_Print(Print_BillName);
                        break;
                }
            }
            catch
            {

            }

            return IsPrint;
        }
    }
}
