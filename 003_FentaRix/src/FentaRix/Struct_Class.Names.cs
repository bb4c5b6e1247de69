namespace FentaRix
{
    /// <summary>
    /// Struct_Class's names (Intent keys, table and column names, setting keys) that the colour/size bill screens
    /// use, from the hidden string table (a marker naming them); the groups the colour/size check screen imports with
    /// "using static" (it reads no member of them yet); and the device's record on the SQL server.
    /// </summary>
    public partial class Struct_Class
    {
        public static string fpara_FormText = HiddenStrings.HiddenStringTable.Get("fpara_FormText");
        public static string fpara_GridName = HiddenStrings.HiddenStringTable.Get("fpara_GridName");
        public static string fpara_IsFillIn = HiddenStrings.HiddenStringTable.Get("fpara_IsFillIn");
        public static string fpara_NullColumnName = HiddenStrings.HiddenStringTable.Get("fpara_NullColumnName");
        public static string fpara_Report_Title = HiddenStrings.HiddenStringTable.Get("fpara_Report_Title");
        public static string fpara_TableID = HiddenStrings.HiddenStringTable.Get("fpara_TableID");
        public static string fpara_Barcode_Type = HiddenStrings.HiddenStringTable.Get("fpara_Barcode_Type");
        public static string mfield_Bill = HiddenStrings.HiddenStringTable.Get("mfield_Bill");
        public static string mfield_TableID = HiddenStrings.HiddenStringTable.Get("mfield_TableID");
        public static string csSizeColor = HiddenStrings.HiddenStringTable.Get("csSizeColor");
        public static string csAccurateCheck = HiddenStrings.HiddenStringTable.Get("csAccurateCheck");
        public static string bfield_isclose = HiddenStrings.HiddenStringTable.Get("bfield_isclose");
        public static string Col_Sysfield = HiddenStrings.HiddenStringTable.Get("Col_Sysfield");

        public static partial class DataSet_Android { }

        public static partial class ErpDataSet_Android { }

        public static partial class KeyboardSet_Android { }

        /// <summary>设备信息: the device's id on the SQL server (Global_Variables.Struct_Devices_Message).</summary>
        public class Devices_Message
        {
            public string Devices_SqlID = "";
        }
    }
}
