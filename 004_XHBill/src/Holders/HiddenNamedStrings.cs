namespace XH_Bill
{
    // Holders of the app's own texts and SQL pieces whose values nothing in the project gives (the
    // neighbouring lines read the same kind of text from the hidden string table or from string
    // resources that are absent). They are treated as the hidden table: each reads the marker of its
    // name from HiddenStrings.HiddenStringTable; nothing is decoded or written in their place.

    /// <summary>SQL pieces of the offline inventory screen (OffLine_Inventory_Activity.cs).</summary>
    internal static class GlobalString
    {
        internal static class SQLStatement
        {
            public static string SYSStaff_Get_BillSQL_Select => HiddenStrings.HiddenStringTable.Get("GlobalString.SQLStatement.SYSStaff_Get_BillSQL_Select");
            public static string Common_SQL_EndString => HiddenStrings.HiddenStringTable.Get("GlobalString.SQLStatement.Common_SQL_EndString");
        }
    }

    /// <summary>Tips shown when a colour or size list is empty (Bill_Activity.Fill_DCtrl_Last.cs).</summary>
    internal static class Language
    {
        public static string Language_Tip_ColorNull => HiddenStrings.HiddenStringTable.Get("Language.Language_Tip_ColorNull");
        public static string Language_Tip_SizeNull => HiddenStrings.HiddenStringTable.Get("Language.Language_Tip_SizeNull");
        public static string Language_Tip_Bind_Last => HiddenStrings.HiddenStringTable.Get("Language.Language_Tip_Bind_Last");
    }

    /// <summary>Text of the WeChat pay form's "next" button (Bill_Activity.Right_Menu_Set.cs).</summary>
    internal static class YH_Order_ClassSet
    {
        public static string ToNext_BtnText => HiddenStrings.HiddenStringTable.Get("YH_Order_ClassSet.ToNext_BtnText");
    }
}
