// 商品资料 of the bill check screen: Global_Variables.FunctionSet.Start_Goods_Info_Web opens the goods screen
// through the main menu's hook.
using Android.Content;
using Android.OS;

namespace FentaRix
{
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 商品资料 (Bill_Check_Activity.SaveAndGoodsList, the goods button of the scanned row): opens the goods screen through the
            /// main menu's hook, as the bill screens' "商品资料" button does, with the row's goods id and name.
            /// </summary>
            public static void Start_Goods_Info_Web(Context context, string BillName, Struct_Class.CtrlMessage Ctrl, object[] Values, System.Collections.Generic.List<Struct_Class.CtrlMessage> M_CtrlList, string NetID, bool IsPDA)
            {
                if (IMain == null)
                {
                    return;
                }
                Bundle bundle = new Bundle();
                bundle.PutString("GoodsID", System.Convert.ToString(Ctrl.Obj1));
                bundle.PutString("GoodsName", System.Convert.ToString(Ctrl.Obj2));
                bundle.PutString("BillName", BillName);
                IMain.GoTo_GoodsMessage(context, bundle);
            }
        }
    }
}
