namespace MelriVia
{
    /// <summary>
    /// Table and column names of the bill header control settings in CommonVariable.DataSet_XML_Message,
    /// as Fill_Ctrl_M reads them (LoadBillData takes M_CtrlRows from "Column_M_Table_Message" by
    /// "Bill_Type_ID"), and the label endings stripped from a field caption for its hint.
    /// </summary>
    internal static class XMLFunction
    {
        public const string Table_Controller = "Column_M_Table_Message";
        public const string Parameter_SystemID = "Bill_Type_ID";
        public const string Parameter_X = "X";
        public const string Parameter_RecordOrder = "RecordOrder";
        public const string Parameter_CtrlType = "CtrlType";
        public const string Parameter_DataType = "DataType";
        public const string Parameter_ColumnType = "ColumnType";
        public const string Parameter_ShowText = "ShowText";
        public const string Parameter_Visible = "Visible";
        public const string Parameter_ReadOnly = "ReadOnly";
        // caption endings: "[x]:" style marks, as the SN copy strips "[", "]" and ":" (Bill_SN_Activity.Fill_Ctrl_M.cs)
        public const string Parameter_BillEndNULL = "[";
        public const string Parameter_BillEnd = "]";
        public const string Parameter_BillEndQuestion = ":";
    }

    /// <summary>
    /// Control kinds of a header control settings row (the CtrlType column) and the hint text of a
    /// choice field. Values as the parallel header builder of 004 (Bill_Activity.Fill_Ctrl_M.cs Fill_Ctrl_M)
    /// compares them.
    /// </summary>
    internal static class BillDataType
    {
        public const string U_Button = "SAVE";
        public const string ComBox = "COMBOX";
        public const string Choose = "SAPPROVE";
        public const string Option = "SELECT";
        public const string ChooseEnd = "";
    }

    /// <summary>Control type given to a header field shown as a button (004 Fill_Ctrl_M sets "TEXT").</summary>
    internal static class StaticFunctionSet
    {
        public const string Control_Type_Button = "TEXT";
    }

    /// <summary>Hint of a read-only header field (004 Fill_Ctrl_M: "不能编辑").</summary>
    internal static class AttachCommonString
    {
        public const string OneValueMustBeSupplied = "不能编辑";
    }

    /// <summary>
    /// Column types of the bill header fields (the ColumnType column), and the two data types that
    /// pick a number keyboard. Values as the parallel header builder of 004 (Bill_Activity.Fill_Ctrl_M.cs
    /// Fill_Ctrl_M) switches on, matched through the Ctrl_Bill_* field each case fills.
    /// </summary>
    internal static class BillColumnType
    {
        public const string TextNoNULL = "FLO";
        public const string IntNoNULL = "INI";
        public const string Number = "SBM";
        public const string DateTime = "RQ";
        public const string Client = "KHK";
        public const string Supplier = "QSK";
        public const string Stock = "CKK";
        public const string InOutStock = "CKK_FROM";
        public const string Emp = "RYK";
        public const string Dept = "BMK";
        public const string Creater = "CJRK";
        public const string Discount = "SL";
        public const string PricePlan = "MBHK";
        public const string Obj1 = "C1K";
        public const string Obj2 = "C2K";
        public const string Obj3 = "C3K";
        public const string Obj4 = "C4K";
        public const string Obj5 = "C5K";
        public const string Obj6 = "C6K";
        public const string Obj7 = "C7K";
        public const string Obj8 = "C8K";
        public const string Obj9 = "C9K";
        public const string Obj10 = "C10K";
        public const string Settlement = "JSFSK";
        public const string BillType = "JSLXK";
        public const string Invoice = "FPK";
        public const string Currency = "BZK";
        public const string GetPayAccount = "SKZHK";
        public const string GetPayMoney = "YFK";
        public const string SaleWay = "XSFSK";
        public const string DiscountSub = "XJZK";
        public const string Verification = "HXYEK";
        public const string FavMenoy = "YHQK";
        public const string VIPCard = "VIPKH";
        public const string Subject = "KMK";
        public const string PD_Number = "SBM_FROM";
        public const string Remark = "BZ";
    }
}
