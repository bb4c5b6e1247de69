/*
 * Shows a goods item's detail screen by implementing the IGoodsDetailActivity hooks of the
 * XH_Message base class. The price and stock table hooks and two store-click overloads forward to
 * MessageUtils, passing their ref arguments through so that MessageUtils can fill them.
 * DataSource_Refresh_Before rebuilds the price group in the adapter. The remaining hooks are
 * empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using FentaRix;
using System.Data;
using XH_Message;
using AndroidSystem.SoftCode;

namespace AndroidSystem.SelectMessage
{
    [Activity(Label = "商品详细资料")]
    public class GoodsDetailActivity : XH_Message.GoodsDetailActivity, IGoodsDetailActivity
    {
        /// <summary>
        /// MessageUtils receives the ref table, column names and FloatNum, can fill them, and
        /// decides the bool result.
        /// </summary>
        public bool Show_Goods_Frm_PriceTable(Context context, ref DataTable PriceTable, DataRow GoodsRow, ref string Price_LabColumnName, ref string Price_ValueColumnName, ref int FloatNum)
        {
            return MessageUtils.Show_Goods_Frm_PriceTable(context, ref PriceTable, GoodsRow, ref Price_LabColumnName, ref Price_ValueColumnName, ref FloatNum);
        }

        public bool Show_Goods_Frm_StoreTable(Context context, ref DataTable StoreTable, DataRow GoodsRow, ref string Store_LabColumnName, ref string Store_ValueColumnName, ref int FloatNum)
        {
            return MessageUtils.Show_Goods_Frm_StoreTable(context, ref StoreTable, GoodsRow, ref Store_LabColumnName, ref Store_ValueColumnName, ref FloatNum);
        }

        public void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, string StoreID)
        {
            MessageUtils.Show_Goods_Frm_StoreVIew_Click(context, GoodsRow, StoreID);
        }

        /// <summary>
        /// Of the three Show_Goods_Frm_StoreVIew_Click overloads, this one and the store-ID
        /// overload forward to MessageUtils; the four-argument one below does nothing.
        /// </summary>
        public void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, DataRow StoreRow)
        {
            MessageUtils.Show_Goods_Frm_StoreVIew_Click(context, GoodsRow, StoreRow);
        }

        /// <summary>
        /// Empty hook: a tap in the goods list triggers no extra action here.
        /// </summary>
        public void GoodsMessage_ListViewClick(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow)
        {
           
        }

        /// <summary>
        /// Before each refresh, the group named after Price_Table.TableName is removed from the
        /// adapter and the current Price_Table is added back, so the price group is rebuilt from
        /// fresh data.
        /// </summary>
        public void DataSource_Refresh_Before(Context context, ref GridList_GroupShow_Adapter Data_Adapter, ref DataRow GoodsRow, ref DataTable Goods_Table, ref DataTable Price_Table, ref DataTable Store_Table)
        {
            Data_Adapter.Del_Group(Price_Table.TableName);
            DataTable Temp_Table = new DataTable();
            string Item_NO = "";
            if (GoodsRow.Table.Columns.Contains("item_no"))
            { Item_NO = GoodsRow["item_no"].ToString(); }
            // The group is labelled 单价信息, with PriceType as the label column and Price as the
            // value column; the last argument is 2.
            Data_Adapter.Add_Group(Price_Table, "单价信息", "PriceType", "Price", 2);
        }

        public void Goods_IsShowImage(Context context, DataRow GoodsRow, ref bool Isshow, ref ImageView _GoodsImageView, ref int ImageHeight)
        {

        }

        public void Set_ShowFormat(Context context, ref int TextSize, ref int MinImageHeight, ref int Label_Wight)
        {

        }

        public void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow)
        {

        }

        public void Add_OptionsMenu(Context context, ref List<int> ItemIdList, ref List<string> ItemNameList)
        {

        }

        public void Add_OptionsMenu_Click(Context context, int ItemID)
        {

        }

        public void SetButtonObj(Context context, ref TableLayout _LayoutBtn, ref Button Btn1, ref Button Btn2, ref Button Btn3)
        {

        }

        public void Show_Goods_Frm_OtherVIew_Click(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow)
        {

        }

        public void Price_Stock_Exchange(ref bool IsExchange)
        {

        }
    }
}
