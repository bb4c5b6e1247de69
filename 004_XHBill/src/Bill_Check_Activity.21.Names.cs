using Android.App;

namespace XH_Bill
{
    // Names that Bill_Check_Activity.21.cs (building a detail row from the detail control settings) uses and no file
    // defines (helper p004c). Where another file fixes a value it is used (CtrlType as CNStr.c_TableLine_CtrlType,
    // DefaultValue as Bill_Check_Activity_ST.cs reads it); the other column names and kinds are their own names, the
    // way the screen names its control kinds elsewhere ("CtrlType_Btn_2", "CtrlType_Combox" in .23), so that a
    // setting written with the same name is found. The message captions are absent texts and read their markers.
    public partial class Bill_Check_Activity : Activity
    {
        // columns of a detail control settings row
        private const string SqlItem_Long = "SqlItem_Long";
        private const string SqlItem_Type = "SqlItem_Type";
        private const string SqlItem_Name = "SqlItem_Name";
        private const string SqlItemNameSEx = "SqlItemNameSEx";
        private const string SQLItemCombination = "SQLItemCombination";
        private const string DefaultValue = "DefaultValue";
        private const string IsNo_Edit = "IsNo_Edit";
        private const string ZTD = "ZTD";
        private const string CtrlType = "CtrlType";
        private const string ComBoxDataTable = "ComBoxDataTable";
        private const string ColumnAssignment = "ColumnAssignment";
        private const string SqlType = "SqlType";
        private const string Formula = "Formula";

        // columns of a detail row
        private const string T_CheckBill_WIP_Amount = "T_CheckBill_WIP_Amount";
        private const string PDA_PositionId = "PDA_PositionId";

        // control kinds (CtrlType) and setting values compared with them
        private const string CtrlType_StandardText = "CtrlType_StandardText";
        private const string CtrlType_BaseDataComboBox = "CtrlType_BaseDataComboBox";
        private const string CtrlType_HiddenText = "CtrlType_HiddenText";
        private const string D_Column_UnitName = "D_Column_UnitName";
        private const string TypeBit_Cz = "TypeBit_Cz";
        private const string TypeBit_Czx = "TypeBit_Czx";
        private const string CommonEmpty = "CommonEmpty";
        /// <summary>A default of 1 (a set bit) is not written (the name spells the value).</summary>
        private const string CommonBit_1 = "1";

        // The SQL type of a date column, lower-cased as the code compares it (Get_Ctrl_DefValue's "DateTime").
        private const string Type_dataTime = "datetime";

        // Date formats of a default value, compared with the lower-cased format the settings give. Where the
        // lower-cased text is itself a correct format (the standard "g", "t" and "m" patterns), the code formats
        // with the label itself; otherwise lower-casing has turned MM (month) into mm (minutes) or HH into hh, and the
        // code formats with the Format_str_ of the right case.
        private const string Type_str_datatime = "g";
        private const string Type_str_time = "t";
        private const string Type_str_monthday = "m";
        private const string Type_str_date = "yyyy-mm-dd";
        private const string Format_str_date = "yyyy-MM-dd";
        private const string Type_str_datetimeL = "yyyy-mm-dd hh:mm:ss";
        private const string Format_str_datetimeL = "yyyy-MM-dd HH:mm:ss";
        private const string Type_str_yearmonth = "yyyy-mm";
        private const string Format_str_yearmonth = "yyyy-MM";
        private const string Type_str_timeL = "hh:mm:ss";
        private const string Format_str_timeL = "HH:mm:ss";

        // captions of the error messages
        private static string Name_Message => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.Name_Message");
        private static string Title_Message => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.Title_Message");
        private static string D_ProName => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_ProName");
        private static string D_Name => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_Name");
        private static string D_Formula => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_Formula");
        private static string D_ErrorMessage => HiddenStrings.HiddenStringTable.Get("Bill_Check_Activity.D_ErrorMessage");
    }
}
