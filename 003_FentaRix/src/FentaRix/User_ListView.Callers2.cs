using System.Data;

namespace FentaRix
{
    public partial class User_ListView
    {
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
    }
}
