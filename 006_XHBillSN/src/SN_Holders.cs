using System;
using Android.App;
using Android.Content;

namespace XH_Bill_SN
{
    // Holders of the serial-number (SN) screens: their constants, the key action of the SN dialog, the store-focus
    // flag and the print prompt after a check bill is saved. Where a sibling copy (004 XH_Bill, 005 MelriVia) uses
    // a literal at the same place, that literal is the value; otherwise a key, column or marker is its own member name.

    /// <summary>
    /// Markers of the SQL Server save (Save_Bill_SN_Class): the placeholder in a device bill number
    /// that asks for a new number, the parameter prefix and separator of the INSERT, and the column
    /// that is never inserted. Values as the plain save (004 Save_Bill_Class.cs) uses them.
    /// </summary>
    internal static class USet
    {
        public const string USER_NULLYUN = "新单号";
        public const string IsNullYunIN = "@";
        public const string IsNullYunOut = "#";
        public const string IsNullYunBh = ",";
        public const string Sql_UID = "LEAKINSERT";
    }

    /// <summary>The second column that the save never inserts (004 Save_Bill_Class.cs: "ExceptLeak").</summary>
    internal static class XH_StockCheck
    {
        public const string SC_Sql_UID = "ExceptLeak";
    }

    /// <summary>
    /// Column types of the bill header fields (the ColumnType column of the header control settings).
    /// Values as the plain bill header builder (004 Bill_Activity.Fill_Ctrl_M.cs Fill_Ctrl_M) switches on,
    /// matched through the Ctrl_Bill_* field each case fills.
    /// </summary>
    internal static class DataBaseSpecialColumnsName
    {
        public const string Bill_Number = "SBM";
        public const string Bill_DateTime = "RQ";
        public const string Bill_Client = "KHK";
        public const string Bill_Supplier = "QSK";
        public const string Bill_Stock = "CKK";
        public const string Bill_InOutStock = "CKK_FROM";
        public const string Bill_Emp = "RYK";
        public const string Bill_Dept = "BMK";
        public const string Bill_Creater = "CJRK";
        public const string Bill_Discount = "SL";
        public const string Bill_PricePlan = "MBHK";
        public const string Bill_Obj1 = "C1K";
        public const string Bill_Obj2 = "C2K";
        public const string Bill_Obj3 = "C3K";
        public const string Bill_Obj4 = "C4K";
        public const string Bill_Obj5 = "C5K";
        public const string Bill_Obj6 = "C6K";
        public const string Bill_Obj7 = "C7K";
        public const string Bill_Obj8 = "C8K";
        public const string Bill_Obj9 = "C9K";
        public const string Bill_Obj10 = "C10K";
        public const string Bill_Settlement = "JSFSK";
        public const string Bill_BillType = "JSLXK";
        public const string Bill_Invoice = "FPK";
        public const string Bill_Currency = "BZK";
        public const string Bill_GetPayAccount = "SKZHK";
        public const string Bill_GetPayMoney = "YFK";
        public const string Bill_SaleWay = "XSFSK";
        public const string Bill_DiscountSub = "XJZK";
        public const string Bill_Verification = "HXYEK";
        public const string Bill_FavMenoy = "YHQK";
        public const string Bill_VIPCard = "VIPKH";
        public const string Bill_Subject = "KMK";
        public const string Bill_PD_Number = "SBM_FROM";
        public const string Android_Remark = "BZ";
    }

    /// <summary>The same header column types, as the check screen's switch names them.</summary>
    internal static class XH_XMLHelper
    {
        internal static class BE_ReturnTable
        {
            public const string _1Bill_Number = DataBaseSpecialColumnsName.Bill_Number;
            public const string _2Bill_DateTime = DataBaseSpecialColumnsName.Bill_DateTime;
            public const string _3Bill_Client = DataBaseSpecialColumnsName.Bill_Client;
            public const string _4Bill_Supplier = DataBaseSpecialColumnsName.Bill_Supplier;
            public const string _5Bill_Stock = DataBaseSpecialColumnsName.Bill_Stock;
            public const string _6Bill_InOutStock = DataBaseSpecialColumnsName.Bill_InOutStock;
            public const string _7Bill_Emp = DataBaseSpecialColumnsName.Bill_Emp;
            public const string _8Bill_Dept = DataBaseSpecialColumnsName.Bill_Dept;
            public const string _9Bill_Creater = DataBaseSpecialColumnsName.Bill_Creater;
            public const string _10Bill_Discount = DataBaseSpecialColumnsName.Bill_Discount;
            public const string _11Bill_PricePlan = DataBaseSpecialColumnsName.Bill_PricePlan;
            public const string _12Bill_Obj1 = DataBaseSpecialColumnsName.Bill_Obj1;
            public const string _13Bill_Obj2 = DataBaseSpecialColumnsName.Bill_Obj2;
            public const string _14Bill_Obj3 = DataBaseSpecialColumnsName.Bill_Obj3;
            public const string _15Bill_Obj4 = DataBaseSpecialColumnsName.Bill_Obj4;
            public const string _16Bill_Obj5 = DataBaseSpecialColumnsName.Bill_Obj5;
            public const string _17Bill_Obj6 = DataBaseSpecialColumnsName.Bill_Obj6;
            public const string _18Bill_Obj7 = DataBaseSpecialColumnsName.Bill_Obj7;
            public const string _19Bill_Obj8 = DataBaseSpecialColumnsName.Bill_Obj8;
            public const string _20Bill_Obj9 = DataBaseSpecialColumnsName.Bill_Obj9;
            public const string _21Bill_Obj10 = DataBaseSpecialColumnsName.Bill_Obj10;
            public const string _22Bill_Settlement = DataBaseSpecialColumnsName.Bill_Settlement;
            public const string _23Bill_BillType = DataBaseSpecialColumnsName.Bill_BillType;
            public const string _24Bill_Invoice = DataBaseSpecialColumnsName.Bill_Invoice;
            public const string _25Bill_Currency = DataBaseSpecialColumnsName.Bill_Currency;
            public const string _26Bill_GetPayAccount = DataBaseSpecialColumnsName.Bill_GetPayAccount;
            public const string _27Bill_GetPayMoney = DataBaseSpecialColumnsName.Bill_GetPayMoney;
            public const string _28Bill_SaleWay = DataBaseSpecialColumnsName.Bill_SaleWay;
            public const string _29Bill_DiscountSub = DataBaseSpecialColumnsName.Bill_DiscountSub;
            public const string _30Bill_Verification = DataBaseSpecialColumnsName.Bill_Verification;
            public const string _31Bill_FavMenoy = DataBaseSpecialColumnsName.Bill_FavMenoy;
            public const string _32Bill_VIPCard = DataBaseSpecialColumnsName.Bill_VIPCard;
            public const string _33Bill_Subject = DataBaseSpecialColumnsName.Bill_Subject;
            public const string _34Bill_PD_Number = DataBaseSpecialColumnsName.Bill_PD_Number;
            public const string _35Android_Remark = DataBaseSpecialColumnsName.Android_Remark;
        }
    }

    /// <summary>
    /// Table and column names of the header control settings (the same columns the FZ copy reads
    /// through MelriVia.XMLFunction; LoadBillData takes them from "Column_M_Table_Message").
    /// </summary>
    internal static class DataBaseTableColumnsName
    {
        public const string XML_ID = "Bill_Type_ID";
        public const string Ctrl_Index = "X";
        public const string Ctrl_Sort_Index = "RecordOrder";
        public const string Ctrl_Android_Type = "CtrlType";
        public const string Ctrl_DataType = "DataType";
        public const string Ctrl_ColumnCode = "ColumnType";
        public const string Ctrl_Name = "ShowText";
        public const string Ctrl_IsView = "Visible";
        public const string Ctrl_Readonly = "ReadOnly";
    }

    internal static class DataBaseTableName
    {
        public const string Ctrl_Table = "Column_M_Table_Message";
    }

    /// <summary>
    /// Control kinds of a header settings row and the control type given to a button field. Values
    /// as the plain header builder (004 Bill_Activity.Fill_Ctrl_M.cs) compares at the same places.
    /// </summary>
    internal static class CtrlMessage_OType
    {
        public const string U_Button = "SAVE";
        public const string ButtonSelect = "TEXT";
        public const string Edit = "COMBOX";
        public const string ComBox = "SAPPROVE";
        public const string View = "SELECT";
    }

    /// <summary>Data types that give a header text box a number keyboard (004: "INI", "FLO").</summary>
    internal static class CtrlMessage_ColumnTypeName
    {
        public const string Text = "FLO";
        public const string Number = "INI";
    }

    /// <summary>Kinds of SQL text of the SN screens.</summary>
    internal static class SqlStr
    {
        public const string Bill_CtrlIsClear = "Bill_CtrlIsClear";
        public const string CreateTable = "创建单据表结构";
        public const string prompt = "提示";
        public const string ExitBill = "是否退出单据?";
        public const string enter = "确定";
        public const string back = "取消";
        public const string EditWaitTime = "EditWaitTime";
        public const string Where = " where ";
        public const string EqualSign = "=";
        public const string PleaseChoose = "请选择";
        /// <summary>End date of the sales-record look-up: today.</summary>
        public static string EndWithDay { get { return DateTime.Today.ToString("yyyy-MM-dd"); } }

        /// <summary>Pieces of the queries that read a table's structure without rows.</summary>
        internal static class CommonSQL
        {
            public const string Select = "select * from ";
            public const string Select_Empty = " where 1=2";
            public const string Select_Begin = "select * from (";
            public const string Select_Empty_End = ") T where 1=2";
            public const string _Comma = ",";
        }

        internal static class CustomerColumnName
        {
            public const string ColumnName = "ColumnName";
        }

        internal static class DefUser
        {
            public const string User_Name = "User_Name";
        }

        /// <summary>.NET type names: a BIGINT column reads as Int64; NVARCHAR is compared with a view's type name.</summary>
        internal static class SqlDataType
        {
            public const string BIGINT = "Int64";
            public const string NVARCHAR = "EditText";
        }
    }

    internal static class XH_Struct_Class_2017SN
    {
        internal static class CtrlMessage_str
        {
            internal enum EnumSType
            {
                COMBOBOX_不参与流水账的控件,
                DATE_日期框,
                EDITTEXT_可编辑下拉框,
                TEXT_文本框,
            }
        }

        internal static class CtrlRelationMessage_str
        {
            /// <summary>Columns of a control's relation settings, read by name (ToString()).</summary>
            internal enum Column_OrderByEnum
            {
                下拉值字段,
                下拉框协助表,
                协助表联系字段,
                引用头表字段名,
                明细里对头表属性,
            }
        }

        internal static class UserTableNotice
        {
            /// <summary>Kinds of bill numbering (values of a field's ColumnType).</summary>
            internal static class UserBillKind
            {
                public const string Kind_NumberString = "Kind_NumberString";
                public const string Kind_NumberInt = "Kind_NumberInt";
                public const string Kind_CharString = "Kind_CharString";
                public const string Kind_CharInt = "Kind_CharInt";
            }
        }
    }

    /// <summary>Default-value kinds of a detail field; each kind is also the date format it writes.</summary>
    internal static class Column_DefValue
    {
        public const string Common_Date = "yyyy-MM-dd";
        public const string Common_DateTime = "yyyy-MM-dd HH:mm";
        public const string Common_DateTime_E = "yyyy-MM-dd HH:mm:ss";
        public const string Common_Week = "dddd";
        public const string Common_Get_Date_Begin = "yyyy-MM-01";
        public const string Common_Get_Date_End = "yyyy-MM-dd 23:59:59";
        public const string Common_UUID = "UUID";
        public const string Fields_Common_RowNum = "RowNum";
        public const string Fields_Common_GetCompany = "GetCompany";
        public const string Fields_Common_MAIN_LAB_ID = "MAIN_LAB_ID";
        public const string Fields_Common_MAIN_LAB_ID_E = "MAIN_LAB_ID_E";
        public const string Fields_Common_DRUG_ID = "DRUG_ID";
    }

    /// <summary>
    /// Suffixes of the per-bill "after save" settings (BillName + suffix, value "是"), as the plain
    /// bill screen reads them (004 Bill_Activity.SaveComplete.cs): ask before auditing / audit, ask before the
    /// PC print / print directly, ask before the Bluetooth print / print directly.
    /// </summary>
    internal static partial class Sqlite_CommonFunction
    {
        public const string ER_Bill = "_IsCheck_Dialog";
        public const string IsBill_Check = "_IsCheck";
        public const string Unprint = "_IsPrint_AutoPrint";
        public const string IsPrint = "_IsPrint_Direct";
        public const string Disprint = "_IsBluetooth_AutoPrint";
        public const string Printable = "_IsBluetooth_Direct";

        /// <summary>
        /// The "ask before printing" prompt after a check bill was saved (Bill_SN_Check_Activity.SaveCompleteAndPrint.cs,
        /// as 004 Bill_Activity.SaveComplete.cs asks "是否要打印{0}？"): 打印 prints the bill.
        /// </summary>
        public static void Sqlite_Bill_Print_Update(Context context)
        {
            Bill_SN_Check_Activity Activity = context as Bill_SN_Check_Activity;
            new AlertDialog.Builder(context).SetMessage("是否要打印" + (Activity == null ? "" : Activity.BillName) + "？")
                .SetPositiveButton("打印", (s, e) => { if (Activity != null) Activity.PrintSavedBill(); })
                .SetNegativeButton("取消", (s, e) => { }).Show();
        }
    }

    /// <summary>Per-bill setting suffixes of the scan options (BillName + suffix).</summary>
    internal static class InfoClass_SetValue
    {
        public const string IsCheckBarCode = "IsCheckBarCode";
        public const string IsCheckCoding = "IsCheckCoding";
        public const string IsCheckSN = "IsCheckSN";
        public const string Stock_IsCalcuTyp = "Stock_IsCalcuTyp";
    }

    /// <summary>Control types of the line-info rows (CtrlType of a CtrlMessage).</summary>
    internal static class InfoClass_Itme
    {
        public const string Ctrl_DControlText = "Ctrl_DControlText";
        public const string Ctrl_DControlButton = "Ctrl_DControlButton";
        public const string Ctrl_DControlCheckBox = "Ctrl_DControlCheckBox";
    }

    internal static class VariableClass
    {
        public const string MessgeTitle = "序列号";
    }

    /// <summary>Markers in a field caption for "must be filled" and "may be typed".</summary>
    internal static class ECtrlDisplayState
    {
        public const string MustInput = "*";
        public const string IsInput = "#";
    }

    internal static class ESystemCtrlColumnType
    {
        public const string FMID = "FMID";
        public const string FMNUM = "FMNUM";
        public const string FTQTY = "FTQTY";
        public const string FAMOUNT = "FAMOUNT";
        public const string FBILLNO = "FBILLNO";
        public const string FSTOREID = "FSTOREID";
        public const string FDeptID = "FDeptID";
        public const string FEmpID = "FEmpID";
    }

    internal enum Enum_ColumnType
    {
        BOOL, DATE, DATETIME, FLOAT, INT, NVARCHAR, TIME, VARCHAR,
    }

    internal enum Enum_CtrlType
    {
        ComBox, Date,
    }

    internal static class ECtrlType
    {
        public const string ComBox = "ComBox";
        public const string Date = "Date";
    }

    internal static class ControlsTypeEnum
    {
        public const string cComBoBox = "cComBoBox";
        public const string cDateTimePicker = "cDateTimePicker";
    }

    internal static class CS_One_Ctrl
    {
        public const string CustomTextBox = "CustomTextBox";
        public const string CustomComBoBox_Edit = "CustomComBoBox_Edit";
        public const string CustomEditText = "CustomEditText";
    }

    internal static class CtrlObjectType
    {
        public const string TextView = "TextView";
        public const string Spinner = "Spinner";
        public const string Auto_CompleteTextView = "Auto_CompleteTextView";
    }

    internal static class CtrlDataRow
    {
        public const string DataSet_Field = "DataSet_Field";
        public const string Fields = "Fields";
        public const string Fun_Code = "Fun_Code";
    }

    internal static class XH_Struct_CtrlType
    {
        public const string UnitID = "UnitID";
        public const string Bill_Client = "Bill_Client";
        public const string D_BatchNo = "D_BatchNo";
        public const string D_Number = "D_Number";
    }

    internal static class XH_Struct_ColumnType
    {
        public const string Unit_UOM = "Unit_UOM";
        public const string Number_IntegerSingle = "Number_IntegerSingle";
    }

    /// <summary>Type names passed as the data type of a goods look-up (ToString() of the member).</summary>
    internal enum SqlColumnType
    {
        Integer, String,
    }

    /// <summary>Where a detail field's default comes from (the Source_Type column).</summary>
    internal static class CommonTools
    {
        internal static class Source_Type_Value
        {
            public const string Source_Type_Common = "Common";
            public const string Source_Type_Sqlite = "Sqlite";
        }
    }

    /// <summary>SN_Class.SN_Type 0: the bill keeps no serial numbers (every other test is "!= 0").</summary>
    internal static class SNType
    {
        public const int SN_UnUse = 0;
    }

    internal static class UniqueSN_Type
    {
        public const int None = 0;
    }

    /// <summary>Column lists of the sheet-relation settings.</summary>
    internal static class StruckList
    {
        public const string 呈现绑定 = "呈现绑定";
        public const string 对应数据列 = "对应数据列";
        public const string 控件表名列名 = "控件表名列名";
        public const string 检索数据2 = "检索数据2";
    }

    internal static class TableName
    {
        public const string BillMessage = "BillMessage";
    }

    internal static class Bill_Constant
    {
        public const string _MasterAmount = "MasterAmount";
    }

    internal static class CModulus
    {
        public const string StockNumName = "StockNumber";
    }

    /// <summary>Separator between a table name and the bill type id in the local table names.</summary>
    internal static class Xh_Message_ClientSN__Into
    {
        public const string SPLITER_DataTableName = "_";
    }

    /// <summary>
    /// The "on" value a per-bill login setting is compared with (Bill_SN_Check_Activity.OnCreate.cs
    /// "<BillName>_IsShowStockQty"). The sibling settings of this kind (Bill_SN_Activity.Fill_Ctrl_D.cs
    /// "_IsAutoLo", 005 Bill_FZ_Check_Activity.Fill_Ctrl_D.cs "_IsShowCodeAndName") compare with "1".
    /// </summary>
    internal static class Temporary_Login
    {
        public const string Setting_On = "1";
    }

    /// <summary>
    /// Key action of a key code in the SN dialog (Bill_SN_Activity.AddGoodsList.cs): "Only a key that
    /// ReadKeyCode maps to 1 acts as confirm" — Enter (and the D-pad centre a scanner may send).
    /// </summary>
    internal static class ReadKeyCodeAction
    {
        public static int ReadKeyCode(int KeyCode)
        {
            if (KeyCode == (int)Android.Views.Keycode.Enter || KeyCode == (int)Android.Views.Keycode.DpadCenter)
            {
                return 1;
            }
            return 0;
        }
    }

    /// <summary>The PC store-focus flag of the print/new-bill step (Bill_SN_Activity.SaveComplete.cs).</summary>
    internal static class User_Store
    {
        public static bool UserStore_IsFocus = false;
    }
}

namespace FentaRix
{
    /// <summary>Values of SN_Class.SN_Type (an int; 0 means no serial numbers, as every "!= 0" test reads it).</summary>
    internal static class SN_Type
    {
        public const int None = 0;
        public const int _default = 0;
    }
}
