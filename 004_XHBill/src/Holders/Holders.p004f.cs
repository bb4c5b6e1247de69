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
