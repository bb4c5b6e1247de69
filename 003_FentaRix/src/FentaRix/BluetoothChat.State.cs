using System;
using System.Data;
using Android.Bluetooth;
using Android.Widget;

namespace FentaRix
{
    using static Global_Variables;

    /// <summary>
    /// 打印狀態: the names under which the per-printer drivers (SP300, XT4131A, ZJ-800, Other,
    /// ESC_Other) read the print job that Set_PrintMessage stores, the entry points that start a
    /// job, and the small commands the drivers share.
    /// </summary>
    public partial class BluetoothChat
    {
        private const string TAG = "BluetoothChat";

        // 單據名稱 of the current job (ReadyPrint).
        private string print_BillName = "";

        // Head table of the job (M_Table), one name per driver.
        private DataTable dt_Bill { get { return M_Table; } }
        private DataTable dtHead { get { return M_Table; } }
        private DataTable dt_MainData { get { return M_Table; } }
        private DataTable Print_Table_Head { get { return M_Table; } }
        private DataTable dt_PrintTool { get { return M_Table; } }

        // Detail table of the job (D_Table).
        private DataTable dt_Print_GoodsData { get { return D_Table; } }
        private DataTable dtBody { get { return D_Table; } }
        private DataTable dt_DetailData { get { return D_Table; } }
        private DataTable Print_Table_Body { get { return D_Table; } }
        private DataTable dt_Table_Details { get { return D_Table; } }

        // Goods column: detail rows with an empty value in it are skipped ("" prints every row).
        private string colname_GoodsIndex { get { return GoodsID_ColumnName ?? ""; } }
        private string strBodyHeadPosY { get { return GoodsID_ColumnName ?? ""; } }
        private string filterColumn { get { return GoodsID_ColumnName ?? ""; } }
        private string Print_Body_KeyColumn { get { return GoodsID_ColumnName ?? ""; } }

        // Layout id (XML bill id) and bill name that select the print layout.
        private string NV_ID { get { return rpt_ID; } }
        private string printBillType { get { return print_BillName; } }
        private string Print_Table_Index { get { return print_BillName; } }
        private string PrintClassName { get { return print_BillName; } }

        // Printer link guards: null when this device has no usable Bluetooth.
        private object outStream { get { return bluetoothAdapter; } }
        private object XT4131A { get { return bluetoothAdapter; } }
        private object Print_Device { get { return bluetoothAdapter; } }
        private BluetoothAdapter btAdapter { get { return bluetoothAdapter; } }
        private BluetoothChatService bluetoothService { get { return CommonVariable.BlueTooth_chatService; } }

        // Raised by a driver after each copy has been sent.
        public event EventHandler printFinished;
        public event EventHandler PrintAfterTips;
        public event EventHandler PostPrintToHost;

        // XT4131A 列印格式: PrintFormat columns, FormatType letters and the values compared with them.
        private const string msgStrField_Format = "Format";
        private const string msgStrField_FormatType = "FormatType";
        private const string msgStrField_FormatItem = "FormatItem";
        private const string msgStrField_FormatName = "FormatName";
        private const string msgStrField_PosX = "PosX";
        private const string msgStrField_FontSize = "FontSize";
        private const string msgStrField_DecimalPoint = "DecimalPoint";
        private const string msgStrField_IsSum = "IsSum";
        private const string msgStrD = "D";
        private const string msgStrE = "E";
        private const string msgStrG = "G";
        private const string msgStr__Empty = "";
        private const string msgStrtbl10 = "10";
        private const string msgStr_16 = "16";
        private const string msgStr_Now = "Now";
        private const string msgStr_Now_N = "Now_N";
        private const string msgStr_Ordinal = "Ordinal";
        private const string msgStr_HH_mm = "HH:mm";
        private const string msgStr_DateTimeFormat = "yyyy-MM-dd HH:mm:ss";
        // Condition added to every PrintFormat/PrintField query: all rows.
        private const string strotMagicDbFieldT = "1=1";
        // Messages of the XT4131A driver.
        private const string msgStr_OK = "OK";
        private const string msgStr_Print = "Print";
        private const string msgStr_PrintLoading = "Printing...";
        private const string msgStr_PleaseCheckPrintSetting = "Please check the print setting.";
        private const string msgStr_PleaseSeeWindowLog = "Please see the log.";

        /// <summary>
        /// 打印單據: stores the job and prints it on the printer type of the print settings.
        /// </summary>
        public bool ReadyPrint(string BillName, string XML_BillID, string GoodsID_Column, DataTable M_Table, DataTable D_Table)
        {
            print_BillName = BillName ?? "";
            Set_PrintMessage(BillName, XML_BillID, M_Table, D_Table, GoodsID_Column);
            return Bluetooth_Print(Global_Variables.Struct_Print_Data.PrintType, BillName);
        }

        /// <summary>
        /// 打印單據 (新模式 I060): the same job and dispatch as ReadyPrint.
        /// </summary>
        public bool ReadyPrint2(string BillName, string XML_BillID, string GoodsID_Column, DataTable M_Table, DataTable D_Table)
        {
            return ReadyPrint(BillName, XML_BillID, GoodsID_Column, M_Table, D_Table);
        }

        /// <summary>
        /// 打印 GRF 格式 (CPCL and the other label languages): draws the template with the data
        /// and sends it through GRF_Print.
        /// </summary>
        public bool ReadyPrintCPCL(string BillName, string Parameter_Data, string Detailed_Data, string Print_BillName, int Print_Count, string GRF_FileName, int DPI, string PrintInstructionType, bool IsDebug, bool IsRotate, bool IsMM, bool IsPriceTag = true, bool _IsDrawingLine = true, bool _PrinterSize = false)
        {
            print_BillName = BillName ?? "";
            return GRF_Print(content, Parameter_Data, Detailed_Data, Print_BillName, Print_Count, GRF_FileName, DPI, PrintInstructionType, IsDebug, IsRotate, IsMM, IsPriceTag, _IsDrawingLine, _PrinterSize);
        }

        /// <summary>ESC a n: 0 left, 1 centre, 2 right (the same command as SetAlignment).</summary>
        public void ESC_Printer_SetAlign(byte n)
        {
            SetAlignment(n);
        }

        /// <summary>ESC a n on ZJ printers: 0 left, 1 centre, 2 right.</summary>
        public void ZJSetAlign(byte n)
        {
            SetAlignment(n);
        }

        /// <summary>Sends the text as it is (GB18030), line breaks included.</summary>
        private void Easern(string text)
        {
            if (CommonVariable.BlueTooth_chatService == null || CommonVariable.BlueTooth_chatService.GetState() != Loli_bTMgr.STATE_CONNECTED)
            {
                Toast.MakeText(content, Resource.String.not_connected, ToastLength.Short).Show();
                return;
            }
            if (!string.IsNullOrEmpty(text))
            {
                CommonVariable.BlueTooth_chatService.Write(System.Text.Encoding.GetEncoding("GB18030").GetBytes(text));
            }
        }
    }

    /// <summary>藍牙連線狀態 (BluetoothChatService.GetState).</summary>
    public static class Loli_bTMgr
    {
        public const int STATE_NONE = 0;
        public const int STATE_LISTEN = 1;
        public const int STATE_CONNECTING = 2;
        public const int STATE_CONNECTED = 3;
    }

    /// <summary>The same states, as the MESSAGE_STATE_CHANGE argument.</summary>
    public enum bluetooth_state
    {
        STATE_NONE = Loli_bTMgr.STATE_NONE,
        STATE_LISTEN = Loli_bTMgr.STATE_LISTEN,
        STATE_CONNECTING = Loli_bTMgr.STATE_CONNECTING,
        STATE_CONNECTED = Loli_bTMgr.STATE_CONNECTED
    }

    /// <summary>Handler messages and bundle keys of BluetoothChatService (BluetoothChat.MESSAGE_*).</summary>
    public static class Loli_Message
    {
        public const int MESSAGE_STATE_CHANGE = BluetoothChat.MESSAGE_STATE_CHANGE;
        public const int MESSAGE_READ = BluetoothChat.MESSAGE_READ;
        public const int MESSAGE_WRITE = BluetoothChat.MESSAGE_WRITE;
        public const int MESSAGE_DEVICE_NAME = BluetoothChat.MESSAGE_DEVICE_NAME;
        public const int MESSAGE_TOAST = BluetoothChat.MESSAGE_TOAST;
        public const string DEVICE_NAME = BluetoothChat.DEVICE_NAME;
        public const string TOAST = BluetoothChat.TOAST;
    }
}
