namespace FentaRix
{
    /// <summary>
    /// Global_Variables members that the other parts use. Names that stand in CommonVariable
    /// forward to it; Intent keys, file and column names that no file gives come from the hidden
    /// string table (a marker naming them).
    /// </summary>
    public partial class Global_Variables
    {
        /// <summary>
        /// SD卡路径（即 CommonVariable.Sdcard_Path）
        /// </summary>
        public static string SD_Path
        {
            get { return CommonVariable.Sdcard_Path; }
        }

        /// <summary>
        /// 系统字号（即 CommonVariable.System_TextSize）
        /// </summary>
        public static short TextSize
        {
            get { return CommonVariable.System_TextSize; }
        }

        public static string Dir_ReportXml_FileName = HiddenStrings.HiddenStringTable.Get("Dir_ReportXml_FileName");

        public static string ErrorReturn_Help = HiddenStrings.HiddenStringTable.Get("ErrorReturn_Help");

        /// <summary>
        /// 错误提示文字
        /// </summary>
        public static class ErrorVariable
        {
            public static string Get_Warehouse_Stock_1Description = HiddenStrings.HiddenStringTable.Get("ErrorVariable.Get_Warehouse_Stock_1Description");
            public static string Get_Warehouse_Stock_2Description = HiddenStrings.HiddenStringTable.Get("ErrorVariable.Get_Warehouse_Stock_2Description");
            public static string Get_Warehouse_Stock_NoDescription = HiddenStrings.HiddenStringTable.Get("ErrorVariable.Get_Warehouse_Stock_NoDescription");
            public static string Type_System_BottomBar_Select = HiddenStrings.HiddenStringTable.Get("ErrorVariable.Type_System_BottomBar_Select");
        }

        /// <summary>
        /// 控件类型名
        /// </summary>
        public static class DefaultConfig_Class
        {
            public static string ComBox_TextType = HiddenStrings.HiddenStringTable.Get("DefaultConfig_Class.ComBox_TextType");
            public static string TextBox_TextType = HiddenStrings.HiddenStringTable.Get("DefaultConfig_Class.TextBox_TextType");
        }

        /// <summary>
        /// 单据字段名
        /// </summary>
        public static class Bill_Dictionary
        {
            public static string ColumnName_SettlePrice = HiddenStrings.HiddenStringTable.Get("Bill_Dictionary.ColumnName_SettlePrice");
            public static string ColumnName_SourcePrice = HiddenStrings.HiddenStringTable.Get("Bill_Dictionary.ColumnName_SourcePrice");
        }
    }
}
