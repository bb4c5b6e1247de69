/*
 * Registers the online count list screen and its goods entry screen as Android activities, both
 * titled 在线盘点, with all behaviour inherited from the XH_Bill base classes.
 */
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using FentaRix;

namespace AndroidSystem.Inventory
{ 
    [Activity(Label = "在线盘点")]
        public class OnLine_Inventory_Activity : XH_Bill.OnLine_Inventory_Activity
    {
      
    }

    [Activity(Label = "在线盘点")]
    public class OnLine_Inventory_Goods_Activity : XH_Bill.OnLine_Inventory_Goods_Activity
    {
       
        
    }

}
