using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace AndroidSystem.Inventory
{
    /// <summary>
    /// Registers the offline stock count screen; the logic is in XH_Bill.
    /// </summary>
    [Activity(Label = "离线盘点")]
    public class OffLine_Inventory_Activity:XH_Bill.OffLine_Inventory_Activity
    {
        
        
    }

    /// <summary>
    /// Goods entry for offline counts. It inherits the goods entry activity in XH_Bill.
    /// </summary>
    [Activity(Label = "离线盘点录入")]
    public class OffLine_Inventory_Goods_Activity : XH_Bill.OffLine_Inventory_Goods_Activity
    {
        
    }
}
