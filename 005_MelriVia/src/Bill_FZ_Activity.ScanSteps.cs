using Android.App;
using Android.Content;

namespace MelriVia
{
    /// <summary>
    /// The look-ups that Select_BarCode and Select_GoodsID (.18.cs) run on a worker task; the work is
    /// done by BarCodeTask and GoodsMessageProvider of .40.cs.
    /// </summary>
    public partial class Bill_FZ_Activity : Activity
    {
        private string Get_Barcode_Message(Context context)
        {
            BarCodeTask task = new BarCodeTask();
            task.context = context;
            task.Activity = this;
            return task.GetBarcodeMessage();
        }

        private string Get_GoodsID_Message(Context context)
        {
            GoodsMessageProvider provider = new GoodsMessageProvider();
            provider.context = context;
            provider.Activity = this;
            return provider.GetGoodsMessage();
        }
    }
}
