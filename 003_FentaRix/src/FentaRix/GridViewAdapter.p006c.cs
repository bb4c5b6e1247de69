namespace FentaRix
{
    /// <summary>
    /// Name the serial-number check screen (006 Bill_SN_Check_Activity.27.cs) uses after it
    /// changed a checked line: "执行更新GridAdapter 的状态".
    /// </summary>
    public partial class GridViewAdapter
    {
        /// <summary>Redraws the grid after the line at position changed (the row's new
        /// quantities are read from its DataRow when the row is drawn again).</summary>
        public void UpdataGridViewAdapter(int position, int Column_Index, int Row_Count)
        {
            NotifyDataSetChanged();
        }
    }
}
