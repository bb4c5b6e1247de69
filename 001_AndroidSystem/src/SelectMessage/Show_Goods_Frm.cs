/*
 * Goods search screen whose IShow_Goods_Frm hooks are empty except Goto_Detail. Goto_Detail opens
 * GoodsDetailActivity, passing the display settings in a bundle keyed by Show_Goods_Icon constants
 * and the chosen row through a global.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Data;
using XH_Message;
using FentaRix;

namespace AndroidSystem.SelectMessage
{
    [Activity(Label = "商品查询")]
    public class Show_Goods_Frm : XH_Message.Show_Goods_Frm, IShow_Goods_Frm
    {
        public void BarCode_IsSelectALL(ref bool IsAll)
        {

        }

        public void Goto_Detail(Context context, ref DataRow SelectRow, int Index, string SelectStock, string StoreShowColumn, string Lab_List, string Stock_GoodsID)
        {
            // Any exception while building or starting the intent is caught and ignored, so a
            // failed launch leaves the user on this screen.
            try
            {
                Intent intent = new Intent(this, typeof(GoodsDetailActivity));
                Bundle bundle = new Bundle();
                bundle.PutString(Show_Goods_Icon.Goods_Extras_Str, Lab_List);
                bundle.PutInt(Show_Goods_Icon.SelectIndex_Str, Index);
                bundle.PutString(Show_Goods_Icon.Goods_StockSelect_Str, SelectStock);
                bundle.PutString(Show_Goods_Icon.Goods_StockShowColumn_Str, StoreShowColumn);
                bundle.PutString(Show_Goods_Icon.Goods_StockGoodsID_Str, Stock_GoodsID);
                // A DataRow cannot be put in a Bundle, so the selected row is handed over through
                // the static Global_Variables.Struct_SelectData.Select_DataRow.
                Global_Variables.Struct_SelectData.Select_DataRow = SelectRow;
                intent.PutExtras(bundle);
                // As in the report screens, the bundle is both the intent's extras and
                // StartActivity's options argument.
                StartActivity(intent, bundle);
            }
            catch
            { }
        }

        public void RowsOn_IsAutoData(Context context, ref bool IsAutoData)
        {

        }

        public void SelectTable_After(ref DataTable SelectTable)
        {

        }
    }
}
