namespace XH_Bill
{
    // Constant holders of 004. These name tables and columns of the bill configuration (which comes
    // from the server's XML settings, not from the app's own SQL), control kinds and column types
    // compared with that configuration, columns of the bill's pick tables, and keys read or written only
    // here. Where nothing else in the project fixes a value, each constant is its own member name, so
    // that keys stay distinct and a setting written with the same name is found; where another file
    // fixes it at the same place, that value is used and named in the class comment.

    /// <summary>Column names of a header control settings row (Bill_Activity.ComBox_OnClick.cs, combo and date fields).</summary>
    internal static class DB_Ctrl_Caption
    {
        public const string CtrlName = "CtrlName";
        public const string DateType = "DateType";
        public const string FK_LinkField = "FK_LinkField";
        public const string SelectSQL = "SelectSQL";
        public const string Table_Name = "Table_Name";
    }

    /// <summary>Column names of a header control settings row (Bill_Activity.Fill_Ctrl_M.cs Fill_Ctrl_M).</summary>
    internal static class ViewFormField
    {
        public const string Advanced = "Advanced";
        public const string Configure = "Configure";
        public const string DataType = "DataType";
        public const string Edit = "Edit";
        public const string FromConn = "FromConn";
        public const string Sequence = "Sequence";
        public const string Show = "Show";
        public const string btfields_new = "btfields_new";
    }

    /// <summary>Combo-box control kinds of detail fields (Bill_Activity.Fill_DCtrl_Last.cs).</summary>
    internal static class D_Ctrl_Table
    {
        public const string BankComBox = "BankComBox";
        public const string Calendar = "Calendar";
        public const string ComBox = "ComBox";
        public const string MultComBox = "MultComBox";
        public const string RecAccounComBox = "RecAccounComBox";
        public const string TaxCodeComBox = "TaxCodeComBox";
    }

    /// <summary>Column types of the detail fields switched on in Bill_Activity.Fill_DCtrl_Last.cs, and two column names of their settings rows.</summary>
    internal static class D_ColumnDetail
    {
        public const string AuxiliaryID = "AuxiliaryID";
        public const string BatchNo = "BatchNo";
        public const string ColorID = "ColorID";
        public const string ComBox_ShowColumn = "ComBox_ShowColumn";
        public const string DeptID = "DeptID";
        public const string Discount = "Discount";
        public const string GoodsID = "GoodsID";
        public const string Id = "Id";
        public const string InStockID = "InStockID";
        public const string JD_SZ_ID = "JD_SZ_ID";
        public const string Number = "Number";
        public const string OutStockID = "OutStockID";
        public const string Price = "Price";
        public const string Price_Value = "Price_Value";
        public const string ProjectID = "ProjectID";
        public const string Remark = "Remark";
        public const string SizeID = "SizeID";
        public const string TaxRate = "TaxRate";
        public const string UnitID = "UnitID";
        public const string Unit_SelectSql = "Unit_SelectSql";
    }

    /// <summary>Text column types that Bill_Activity.Fill_DCtrl_Last.cs handles together.</summary>
    internal static class D_ColumnValue
    {
        public const string NText = "NText";
        public const string Text = "Text";
    }

    /// <summary>Default-value keywords of a detail field (Bill_Activity.Fill_DCtrl_Last.cs).</summary>
    internal static class D_Static_FPrompt
    {
        public const string Current_Month = "Current_Month";
        public const string Current_Time = "Current_Time";
        public const string New_Time = "New_Time";
    }

    /// <summary>Column names and column types used by the detail combo binding of Bill_Activity.ComBox_ItemSelected.cs.</summary>
    internal static class BillSetClass
    {
        public const string CShort_BarcodeMSg = "CShort_BarcodeMSg";
        public const string CShort_D_BatchNo = "CShort_D_BatchNo";
        public const string CShort_D_BatchNo1 = "CShort_D_BatchNo1";
        public const string CShort_D_Stock = "CShort_D_Stock";
        public const string CShort_D_Stock_Position = "CShort_D_Stock_Position";
        public const string CShort_GoodsNumber = "CShort_GoodsNumber";
        public const string CShort_SelectD_DataTable = "CShort_SelectD_DataTable";
        public const string CShort_UnitID = "CShort_UnitID";
        public const string FKey_ColumnName = "FKey_ColumnName";
        public const string FKey_ControlName = "FKey_ControlName";
        public const string FKey_DisplayColumns = "FKey_DisplayColumns";
    }

    /// <summary>Column types compared in Bill_Check_Activity.ComBox_ItemSelected.cs and Bill_UpLoad_Center_Activity.cs (the D_ ones are the names 006 Set_D_Ctrl_Edit uses).</summary>
    internal static class Column_Type
    {
        public const string D_BatchNo = "D_BatchNo";
        public const string D_Stock = "D_Stock";
        public const string D_Stock_Position = "D_Stock_Position";
        public const string D_UnitName = "D_UnitName";
        public const string M_ClientID_Name = "M_ClientID_Name";
        public const string M_InStockID_Name = "M_InStockID_Name";
        public const string M_OutStockID_Name = "M_OutStockID_Name";
        public const string M_SupplierID_Name = "M_SupplierID_Name";
    }

    /// <summary>Date kinds of a date field (Bill_Activity.ComBox_OnClick.cs).</summary>
    internal static class ctl_DateType
    {
        public const string Date = "Date";
        public const string DateTime = "DateTime";
        public const string Time = "Time";
    }

    /// <summary>Input kinds of a header field (Bill_Activity.ComBox_OnClick.cs).</summary>
    internal static class ctl_InputType
    {
        public const string DatePicker = "DatePicker";
        public const string Spinner = "Spinner";
    }

    /// <summary>SQL column types that need no source table (Bill_Activity.ComBox_OnClick.cs).</summary>
    internal static class ColumnType
    {
        public const string Boolean = "Boolean";
        public const string Char = "Char";
        public const string DateTime = "DateTime";
        public const string NChar = "NChar";
        public const string NVarChar = "NVarChar";
        public const string Numeric = "Numeric";
        public const string VarChar = "VarChar";
    }

    /// <summary>Columns of the source-bill rows (Bill_Check_Activity.AddGoodsList.cs).</summary>
    internal static class CommonField
    {
        public const string PK_InvDetail = "PK_InvDetail";
        public const string Quantity = "Quantity";
    }

    /// <summary>Configuration table and column names read by User_ChangeClass.SaveAndJudge.cs.</summary>
    internal static class User_Bill_Message
    {
        public const string Bill_Name_ColumnName = "Bill_Name_ColumnName";
        public const string Bytes_Choose_ColumnName = "Bytes_Choose_ColumnName";
        public const string Bytes_Code_ColumnName = "Bytes_Code_ColumnName";
        public const string S_Bill_List_DataTable = "S_Bill_List_DataTable";
        public const string Set_SingleID_ColumnName = "Set_SingleID_ColumnName";
        public const string Set_Single_DataTable = "Set_Single_DataTable";
        public const string Setting_ShowMemo_ColumnName = "Setting_ShowMemo_ColumnName";
        public const string Setting_tableName_ColumnName = "Setting_tableName_ColumnName";
    }

    /// <summary>Configuration table names read by FTP_Down_Activity.cs.</summary>
    internal static class Translate
    {
        public const string Sys_AmendTable_Name = "Sys_AmendTable_Name";
        public const string Sys_ZdTable_Name = "Sys_ZdTable_Name";
    }

    /// <summary>Column names and column types of Set_D_Ctrl_Edit in Bill_Activity.Set_D_Ctrl_Edit.cs (the same switch has "StockNumber" etc. as literals).</summary>
    internal static class Field_Class
    {
        public const string BarCode = "BarCode";
        public const string Close_Over = "Close_Over";
        public const string ColumnType = "ColumnType";
        public const string GoodsName = "GoodsName";
        public const string StockNumber = "StockNumber";
    }

    /// <summary>Column types of the detail fields in Bill_Activity.Set_D_Ctrl_Edit.cs: plain names, as the literal cases of the same switch ("Stock", "Color", "AllocationPrice").</summary>
    internal static class XH_Library
    {
        internal static class ColumnDateType
        {
            public const string BatchNo = "BatchNo";
            public const string BatchNo_ProductDate = "BatchNo_ProductDate";
            public const string BatchNo_ValidDate = "BatchNo_ValidDate";
            public const string Discount = "Discount";
            public const string GoodsNumber = "GoodsNumber";
            public const string IsGift = "IsGift";
            public const string Price = "Price";
            public const string Tax = "Tax";
            public const string UnitName = "UnitName";
            public const string UnitRate = "UnitRate";
        }
    
    }

    /// <summary>
    /// Suffix of the per-field selection tables in Goods_Select_DataSet: Bill_Activity.Goods_SelectMessage.cs names them
    /// TableName + "选择数据集", and Bill_Activity.Fill_DCtrl_Last.cs looks them up as strConfigID + this suffix.
    /// </summary>
    internal static class D_DataTableDataSet
    {
        public const string Goods_Select_DataSet = "选择数据集";
    }

    /// <summary>
    /// Table-name suffixes of the check bill's backup copies (Bill_Check_Activity.GoodsList_Updata.cs). The same
    /// class's DeleteRows file passes the same two suffixes to the same calls as hidden strings 19976 (the
    /// row's own copy) and 19938 (the source-row copy), so these read the hidden table there.
    /// </summary>
    internal static class DataName
    {
        public static string CheckBill_List => HiddenStrings.HiddenStringTable.Get(19976);
        public static string CheckBill_HList => HiddenStrings.HiddenStringTable.Get(19938);
    }

    /// <summary>Intent action that FTP_Down_Activity.cs broadcasts before a download (no receiver in the project).</summary>
    internal static class BF09
    {
        public const string broadcast = "BF09.broadcast";
    }

    /// <summary>Table names of the bill configuration DataSet (CommonVariable.DataSet_XML_Message).</summary>
    internal static class Tables
    {
        public const string Table_View = "Table_View";
    }

    /// <summary>
    /// Column types given to FunctionSet.SetSqliteValue. Qutotes is the type it writes as a quoted text literal
    /// ("STRING", its first case).
    /// </summary>
    internal static class SetValueType
    {
        public const string Qutotes = "STRING";
    }

    /// <summary>Column of the one-cell stock table that Bill_Activity.Goods_SelectMessage.cs adds to the goods pick data.</summary>
    internal static class Bill_SQL_Public
    {
        public const string BarCdoe_Stock_ColumnName = "BarCdoe_Stock_ColumnName";
    }

    /// <summary>
    /// Column names of the control setting rows (Ctrl_DataRow) read by the check screen (Bill_Check_Activity.ALL_Check.cs):
    /// 修改 is the column that says whether the field may be edited.
    /// </summary>
    public static class Drix_38_ColumnName
    {
        public const string 修改 = "修改";
    }

    /// <summary>
    /// Names shared by the bill screens (Bill_Check_Activity.Fill_Ctrl_D.cs): the barcode field's column name, which the
    /// bill screens read from goods and control rows as "BarCode" (Bill_Activity.OnActivityResult.cs, Bill_Check_Activity.ComBox_ItemSelected.cs).
    /// </summary>
    public static class PublicVariable
    {
        public const string App_Activity_BarCode_FieldName = "BarCode";
    }

    /// <summary>条码 column names of the serial-number pick table (Bill_Assemble_Activity.Show_RefreshCtrl.cs), named as the batch pick
    /// table's "BatchNo" column.</summary>
    public static class Function_Barcode
    {
        public const string Barcode_SeriesNo_ColumnName = "SeriesNo";
    }
}
