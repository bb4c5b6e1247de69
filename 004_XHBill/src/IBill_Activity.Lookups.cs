using System.Data;
using Android.Content;

namespace XH_Bill
{
    // The barcode and goods lookups that Bill_Activity calls on its IBill_Activity hook. They are optional: a
    // subclass that has no such lookup keeps the default, which finds nothing.
    public partial interface IBill_Activity
    {
        /// <summary>条码查找: the barcode the customer code finds for the screen ("" = none).</summary>
        string BarCode_Find(Context context) { return ""; }

        /// <summary>商品查找: the goods ID the customer code finds for the quantity and row ("" = none).</summary>
        string GoodsID_Find(Context context, string Select_GoodsNumber, DataRow Bill_Select_DataRow) { return ""; }
    }
}
