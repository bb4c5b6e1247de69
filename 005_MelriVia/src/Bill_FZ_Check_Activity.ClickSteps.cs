using Android.App;
using Android.Widget;

namespace MelriVia
{
    /// <summary>
    /// The colour/size display that a tap on a goods line (.8.cs) runs on a worker task; the work is
    /// done by GoodsItemClickState of .38.cs/.39.cs.
    /// </summary>
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private void ShowColorSizeFromDataGrid(AdapterView.ItemClickEventArgs e)
        {
            GoodsItemClickState state = new GoodsItemClickState();
            state.ClickArgs = e;
            state.Activity = this;
            state.ShowColorSizeFromDataGrid();
        }

        private void ShowColorSizeFromList(AdapterView.ItemClickEventArgs e)
        {
            GoodsItemClickState state = new GoodsItemClickState();
            state.ClickArgs = e;
            state.Activity = this;
            state.ShowColorSizeFromList();
        }
    }
}
