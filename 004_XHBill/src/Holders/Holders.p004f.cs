namespace XH_Bill
{
    /// <summary>
    /// Column names of the control setting rows (Ctrl_DataRow) read by the check screen (Bill_Check_Activity.33.cs):
    /// 修改 is the column that says whether the field may be edited.
    /// </summary>
    public static class Drix_38_ColumnName
    {
        public const string 修改 = "修改";
    }
}

namespace XH_Bill
{
    /// <summary>
    /// Names shared by the bill screens (Bill_Check_Activity.15.cs): the barcode field's column name, which the
    /// bill screens read from goods and control rows as "BarCode" (Bill_Activity.24.cs, Bill_Check_Activity.28.cs).
    /// </summary>
    public static class PublicVariable
    {
        public const string App_Activity_BarCode_FieldName = "BarCode";
    }
}
