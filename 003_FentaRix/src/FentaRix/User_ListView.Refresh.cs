using System.Data;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// Redrawing the list after its rows changed: as it is, after a row's values are written into the grid's
    /// source row, or after a row is marked as checked.
    /// </summary>
    public partial class User_ListView
    {
        /// <summary>
        /// 刷新列表（通知适配器数据已变）
        /// </summary>
        public void Update()
        {
            BaseAdapter ListAdapter = Adapter as BaseAdapter;
            if (ListAdapter != null)
            {
                ListAdapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// 把 Row 的值写入表格第 position 行的资料行（SourceRow，只写两者都有的列），并重画列表
        /// </summary>
        public void RefreshDataRow(int position, DataRow Row)
        {
            DataGridView_MultiLine_ItemAdapter GridAdapter = Adapter as DataGridView_MultiLine_ItemAdapter;
            if (GridAdapter != null && GridAdapter.ListItem != null && Row != null && position >= 0 && position < GridAdapter.ListItem.Count)
            {
                DataRow SourceRow = GridAdapter.ListItem[position].SourceRow;
                if (SourceRow != null && SourceRow != Row)
                {
                    foreach (DataColumn column in Row.Table.Columns)
                    {
                        if (SourceRow.Table.Columns.Contains(column.ColumnName))
                        {
                            SourceRow[column.ColumnName] = Row[column];
                        }
                    }
                }
            }
            Update();
        }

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
