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
