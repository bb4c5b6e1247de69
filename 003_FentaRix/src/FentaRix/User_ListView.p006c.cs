namespace FentaRix
{
    /// <summary>
    /// Name the serial-number check screen (006 Bill_SN_Check_Activity.27.cs) uses to show a
    /// line as checked in the multi-line grid after its check quantity changed.
    /// </summary>
    public partial class User_ListView
    {
        /// <summary>Marks the grid row at position as selected and redraws the list.</summary>
        public void CheckedDataRow(int position)
        {
            DataGridView_MultiLine_ItemAdapter GridAdapter = Adapter as DataGridView_MultiLine_ItemAdapter;
            if (GridAdapter != null && GridAdapter.ListItem != null && position >= 0 && position < GridAdapter.ListItem.Count)
            {
                GridAdapter.ListItem[position].IsSelect = true;
            }
            Update();
        }
    }
}
