using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Widget;

namespace FentaRix.Ctrl_SizeColor
{
    /// <summary>
    /// 尺码颜色明细窗口 (005 Bill_FZ_Activity.FillControlValues.cs, opened after a fast-barcode add): the lines of the
    /// bill that hold the added goods, one per colour/size, read from the bill's local line table.
    /// </summary>
    public class Ctrl_SizeColorList_Activity
    {
        /// <summary>
        /// Shows the lines of GoodsID in the local line table D_TableName_CE. The goods-ID column is
        /// the column of GoodsTable (the goods look-up table) that holds GoodsID and that the line
        /// table also has. isMulti: the goods were entered as a colour/size grid.
        /// </summary>
        public void GoodsSizeColor_Num(Context context, string GoodsID, DataTable GoodsTable, string M_TableName, string D_TableName,
            string D_TableName_CE, string BillName, bool isMulti)
        {
            DataTable lines = Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.Default, "SELECT * FROM " + D_TableName_CE, false);
            List<string> items = new List<string>();
            if (lines != null && GoodsTable != null)
            {
                string goodsColumn = null;
                foreach (DataColumn column in GoodsTable.Columns)
                {
                    if (!lines.Columns.Contains(column.ColumnName))
                    {
                        continue;
                    }
                    foreach (DataRow row in GoodsTable.Rows)
                    {
                        if (row[column].ToString() == GoodsID)
                        {
                            goodsColumn = column.ColumnName;
                            break;
                        }
                    }
                    if (goodsColumn != null)
                    {
                        break;
                    }
                }
                if (goodsColumn != null)
                {
                    foreach (DataRow row in lines.Rows)
                    {
                        if (row[goodsColumn].ToString() != GoodsID)
                        {
                            continue;
                        }
                        List<string> values = new List<string>();
                        foreach (DataColumn column in lines.Columns)
                        {
                            values.Add(column.ColumnName + ": " + row[column]);
                        }
                        items.Add(string.Join("  ", values));
                    }
                }
            }
            ListView listView = new ListView(context);
            listView.Adapter = new ArrayAdapter<string>(context, Android.Resource.Layout.SimpleListItem1, items);
            User_Dialog dialog = new User_Dialog(context, Resource.Style.MyDialog);
            dialog.SetTitle(BillName + (isMulti ? " - 尺码颜色明细" : " - 明细"));
            dialog.SetMessageView(listView);
            dialog.SetButton1("返回", (s, e) => { });
            dialog.Show();
        }
    }
}
