namespace XH_Bill
{
    // Constant holders that Bill_Activity's halves use and no file defines (helper p004e). As in ConfigHolders.cs,
    // nothing else in the project fixes these values, so each constant is its own member name.

    /// <summary>Column of the one-cell stock table that Bill_Activity.19.cs adds to the goods pick data.</summary>
    internal static class Bill_SQL_Public
    {
        public const string BarCdoe_Stock_ColumnName = "BarCdoe_Stock_ColumnName";
    }
}

namespace XH_Bill
{
    /// <summary>
    /// Text of the WeChat pay form's "next" button (Bill_Activity.2.cs). As in HiddenNamedStrings.cs, the app's own text
    /// is not in the project: it reads the marker of its name from the hidden string table.
    /// </summary>
    internal static class YH_Order_ClassSet
    {
        public static string ToNext_BtnText => HiddenStrings.HiddenStringTable.Get("YH_Order_ClassSet.ToNext_BtnText");
    }
}
