namespace FentaRix
{
    /// <summary>
    /// Struct_Class names (Intent keys, table and column names, setting keys) that the colour/size
    /// bill screens use. No file gives their text: they come from the hidden string table (a
    /// marker naming them).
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
    }
}
