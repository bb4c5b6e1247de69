using System.Data;
using Android.App;

namespace XH_Bill_SN
{
    /// <summary>
    /// The grid steps that adding a line (.25.cs) posts to the UI thread; the work itself is done by
    /// AddRowHandler of .49.cs, filled here with the values of the call.
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        private AddRowHandler NewAddRowHandler(DataRow AddRow, DataRow Old_GoodsRow, string Goods_Add_Number)
        {
            AddRowContext context = new AddRowContext();
            context.Owner = this;
            context.Old_GoodsRow = Old_GoodsRow;
            AddRowHandler handler = new AddRowHandler();
            handler.Owner = context;
            handler.AddRow = AddRow;
            handler.Goods_Add_Number = Goods_Add_Number;
            return handler;
        }

        /// <summary>Shows the added line in the grid.</summary>
        private void AddRowToGrid(DataRow AddRow, string Goods_Add_Number)
        {
            NewAddRowHandler(AddRow, null, Goods_Add_Number).AddRowToGrid();
        }

        /// <summary>Adds the quantity to the line it was merged into and shows it.</summary>
        private void AddNumberToExistingRow(DataRow Old_GoodsRow, string Goods_Add_Number)
        {
            NewAddRowHandler(null, Old_GoodsRow, Goods_Add_Number).AddNumberToExistingRow();
        }
    }
}
