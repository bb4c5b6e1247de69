/*
 * Opens the detail view for a tapped result row. The source DataRow comes from the multi-line
 * grid's adapter when the sender is that grid's list, and from VagueListView's adapter otherwise.
 * When Frm1 is set, the work is handed to Frm1.Goto_Detail. Otherwise GoodsDetailActivity is
 * started with the display settings in a Bundle.
 */
using System;
using System.Data;
using Android.Content;
using Android.OS;
using Android.Widget;

namespace XH_Message
{
    public partial class Show_Goods_Frm
    {
        /// <summary>
        /// 点击查询结果行：查看该商品的详细信息（与长按、扫码唯一结果的处理相同）
        /// </summary>
        void VagueListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                DataRow SourceRow = null;
                if (GridView1 != null && GridView1.DataGrid_ListView != null && sender == GridView1.DataGrid_ListView)
                {
                    SourceRow = ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).ListItem[e.Position].SourceRow;
                }
                else
                {
                    SourceRow = ((FentaRix.GridViewAdapter)VagueListView.Adapter)[e.Position].SourceRow;
                }
                if (Frm1 != null)
                {
                    Frm1.Goto_Detail(this, ref SourceRow, e.Position, SelectStock, StoreShowColumn, Lab_List, Stock_GoodsID);
                }
                else
                {
                    Intent Into1 = new Intent(this, typeof(GoodsDetailActivity));
                    Bundle Bund1 = new Bundle();
                    Bund1.PutString("LabShowStr", Lab_List);				//配置信息
                    Bund1.PutInt("VagueListitemPostion", e.Position);		//行
                    Bund1.PutString("SelectStock", SelectStock);			//现存量查询
                    Bund1.PutString("StoreShowColumn", StoreShowColumn);	//配置信息
                    Bund1.PutString("Stock_GoodsID", Stock_GoodsID);
                    // The DataRow is not put in the Bundle; it is handed over through the shared
                    // static Select_DataRow, which any later selection overwrites.
                    FentaRix.Global_Variables.Struct_SelectData.Select_DataRow = SourceRow;
                    Into1.PutExtras(Bund1); StartActivity(Into1, Bund1);
                }
            }
            catch { }
        }
    }
}
