namespace FentaRix
{
    /// <summary>
    /// Global_Variables' further values: the SD-card path and text size under the names the screens use; the
    /// report file name, help text, error texts, control-type names and bill column names, which come from the
    /// hidden string table (a marker naming them); how a bill screen was opened; and this device's record on the
    /// SQL server.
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

        /// <summary>How a bill screen was opened: to enter bills, or to preview one (BillPreview).</summary>
        public enum ApplicationType
        {
            Bill,
            BillPreview
        }

        /// <summary>
        /// 设备信息 (Bill_Assemble_Activity.cs): Devices_SqlID is this device's id on the SQL server, the owner (f_EmpID) of
        /// the changed-bill backups a desktop-mode device restores. Nothing registers the device yet, so it is empty.
        /// </summary>
        public static Struct_Class.Devices_Message Struct_Devices_Message = new Struct_Class.Devices_Message();
    }
}
