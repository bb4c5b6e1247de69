using System.Data;
using Android.App;
using Android.Content;
using FentaRix;

namespace MelriVia
{
    // Holders of the colour/size (FZ) screens: their constants, and the row copy, help-file read and dialog delay
    // they use. Where a sibling copy (004 XH_Bill, 006 XH_Bill_SN) uses a literal at the same place, that literal
    // is the value; otherwise a key or column name is its own member name.

    /// <summary>Names of the FZ bill screens' functions.</summary>
    internal static class Bill_FZ_Function
    {
        /// <summary>
        /// Keys of the check items in the bill's right-hand menu (Right_Menu_CheckBox_Select and the
        /// per-bill setting BillName + "_RM_" + key). The menu's switch also compares them with the
        /// literal keys "SJYQMX_YC", "SJYQMX_WJ", "SJYQMX_WB", so each value is its own name.
        /// </summary>
        internal static class Right_Menu_Wid
        {
            public const string SJYQMX_WJ = "SJYQMX_WJ";
            public const string SJYQMX_WB = "SJYQMX_WB";
            public const string SJYQMX_YC = "SJYQMX_YC";
            public const string SJDDLX_PT = "SJDDLX_PT";
            public const string SJDDLX_ZT = "SJDDLX_ZT";
            public const string SJXZ_Sort = "SJXZ_Sort";
            public const string SJXZ_Last = "SJXZ_Last";
            public const string SJCK_SJ = "SJCK_SJ";
            public const string SJCK_WrUp = "SJCK_WrUp";
        }
    }

    /// <summary>
    /// Suffixes of the per-bill "after save" settings (BillName + suffix, value "是"), as the plain bill
    /// screen reads them (004 Bill_Activity.SaveComplete.cs): ask before auditing / audit, then the direct PC
    /// print and the direct Bluetooth print. The FZ code uses ctlsfz_zhxs for all three "ask first"
    /// settings; it keeps the first of them.
    /// </summary>
    internal static class Controls
    {
        public const string ctlsfz_zhxs = "_IsCheck_Dialog";
        public const string ctlsfz_hxqr = "_IsCheck";
        public const string ctlsfz_pcdy = "_IsPrint_Direct";
        public const string ctlsfz_ytdy = "_IsBluetooth_Direct";
    }

    /// <summary>
    /// Intent key, setting suffixes, title suffixes and D_SqlRow column names of the FZ bill screen (the
    /// visible/shown goods columns as 004 Bill_Activity reads them at the same place).
    /// 单据名称 is the Intent extra with the bill name: the main menu (007) sends it as "BillName"
    /// and MainActivity hands its extras on unchanged.
    /// </summary>
    internal static class GlobalResource
    {
        public const string 单据名称 = "BillName";
        public const string 显示单据 = "显示单据";
        public const string 是 = "是";
        public const string PDA单据界面 = "";
        public const string 单据界面 = "";
        public const string 可见列名 = "ShowColumn_App";
        public const string 显示列 = "ShowColumn";
    }

    /// <summary>Texts and column names of Save_Sale (upload of the sale rows one by one).</summary>
    internal static class CommandText
    {
        public const string Dialog_SaveData = "";
        public const string to = "/";
        public const string Dialog_SaveData2 = "";
        public const string Dialog_SaveError = "";
        public const string LsTableName = "LsTableName";
        public const string JiDanTableName = "JiDanTableName";
        public const string IDENTITYName = "IDENTITYName";
    }

    /// <summary>Columns of a detail control settings row that give the field's data type and precision.</summary>
    internal static class Local_Enum
    {
        public const string CtrlDataSet_FieldText = "DataType";
        public const string CtrlDataSet_Precsion = "Precsion";
    }

    /// <summary>Column names of the hand-held layout that are not copied as bill data.</summary>
    internal static class Handheld_LayoutControl
    {
        public const string Check_State = "Check_State";
        public const string IndexColumn = "IndexColumn";
        public const string Label = "Label";
    }

    /// <summary>Values of the RowName column of a detail control settings row.</summary>
    internal static class CtrlsRowName
    {
        public const string ArithmeticCoefficient_Coll = "ArithmeticCoefficient_Coll";
        public const string EditAndButton_Coll = "EditAndButton_Coll";
        public const string Memo = "Memo";
    }

    /// <summary>Values of the CheckFunctionIndex column ("1" is the plain check; see Bill_FZ_Check_Activity.GoodsList_Add.cs).</summary>
    internal enum BillFZ_CFI
    {
        CheckFunctionIndex_XZZS = 2,
    }

    /// <summary>Message of the exception that stops a background load when IsThreadGO is cleared.</summary>
    internal static class LoadInterface
    {
        public const string StopStr = "Stop";
    }

    /// <summary>Goods look-up kinds passed to User_ChangeClass.Select_GoodsMessage (004 passes "GoodsID").</summary>
    internal static class IBill_Function
    {
        public const string GoodsID = "GoodsID";
    }

    /// <summary>Questions shown when a scanned colour or size is not in the goods' lists.</summary>
    internal static class Bill_FZ_Msg
    {
        public const string Curr_GoodsSize_NotExist = "当前商品没有尺码,是否继续?";
        public const string Curr_GoodsColor_NotExist = "当前商品没有颜色,是否继续?";
    }

    /// <summary>Default of the PDA barcode setting that Bill_FZ_Check_Activity copies on construction.</summary>
    internal static class Common_BarCodePDA
    {
        public static bool IsCheck_IsPDA = false;
    }

    /// <summary>Control type name of the auto-complete detail field (as 004 Bill_Assemble_Activity.FocusAndSaveOnline.cs compares it).</summary>
    internal static class UserCtrl_AutoCompleteTextView
    {
        public const string AutoCompleteTextView_NameStatic = "AutoCompleteTextView";
    }

    /// <summary>Control type name of the message button field (as 006 Bill_SN_Activity.FocusChangeAndClear.cs compares it).</summary>
    internal static class UserCtrl_Button
    {
        public const string UserCtrl_ButtonToMsg_NameStatic = "U_BUTTON";
    }

    /// <summary>D_SqlRow column that names the bill-number column handed to the stock report.</summary>
    internal static class User_StockReport_Class
    {
        public const string BillNo_ColumName_ = "BillNo_ColumName_";
    }

    /// <summary>Control type of the total (金额合计/数量合计) line fields (Bill_FZ_Check_Activity.Fill_Ctrl_D.cs).</summary>
    internal static class Bill_FZ_PRC_Check_Activity
    {
        public const string SUMTotal = "SUMTotal";
    }

    /// <summary>Copies a found row into the bill's header (Bill_FZ_Check_Activity.Fill_Ctrl_M.cs).</summary>
    internal static class StockBCLass
    {
        internal static class FunctionFZ
        {
            /// <summary>Every column of Source that Target also has is copied into Target.</summary>
            public static void FZ_RowTORow(DataRow Target, DataRow Source, DataRow CtrlRow)
            {
                foreach (DataColumn column in Source.Table.Columns)
                {
                    if (Target.Table.Columns.Contains(column.ColumnName) && !Target.Table.Columns[column.ColumnName].ReadOnly)
                    {
                        Target[column.ColumnName] = Source[column];
                    }
                }
            }
        }
    }

    /// <summary>Reads the help file of the rights help ("Help" gives Help.xml in the app's XML folder).</summary>
    internal static class XmlToDataSete
    {
        public static DataSet Help_RightsHelp_XML(Context context, string Name)
        {
            return Global_Variables.FunctionSet.ReadXML(Name + ".xml");
        }
    }

    /// <summary>Waits before a dialog call goes on (Bill_FZ_Activity.GoodsSizeColor.cs: Delay_Millisecond(500).Dismiss()).</summary>
    internal static class DialogDelayExtensions
    {
        public static T Delay_Millisecond<T>(this T dialog, int Millisecond) where T : Dialog
        {
            System.Threading.Thread.Sleep(Millisecond);
            return dialog;
        }
    }
}
