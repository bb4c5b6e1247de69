/*
 * Supplies hooks for a goods-detail view. Show_Goods_Frm_SelectName returns the fixed query name
 * "ptype", and Show_Goods_Frm_PriceTable reads the goods ID, unit ID, unit name and unit rate from
 * the selected row where those columns exist, hands them to SelectUtils.PriceFollow to fill the
 * caller's PriceTable by ref, and reports success when that table ends up with rows.
 */
using Android.Content;
using System.Data;

namespace AndroidSystem.SoftCode
{
    class MessageUtils
    {
        //*******************货物详情视图**********
        /// <summary>
        /// 体统通用查询中查询货物SelectName
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public static string Show_Goods_Frm_SelectName(Context context)
        {
             // The same name is returned whatever context is passed.
             return "ptype";
        }
        /// <summary>
        /// 初始化时 SelectSql SelectCtrl
        /// </summary>
        public static void Show_Goods_Frm_SelectSql(ref string SelectSql, ref string BarCodeColumn,ref string BarCode_String, bool IsSelectBarCode)
        {
        }
        /// <summary>
        /// 价格表设置
        /// </summary>
        /// <param name="context"></param>
        /// <param name="PriceTable">价格表</param>
        /// <param name="GoodsRow">当前行</param>
        /// <param name="Price_LabColumnName">价格标签列名</param>
        /// <param name="Price_ValueColumnName">价格值列名</param>
        /// <param name="FloatNum">保留小数位数</param>
        /// <returns>返回价格表是否设置成功</returns>
        public static bool Show_Goods_Frm_PriceTable(Context context, ref DataTable PriceTable, DataRow GoodsRow, ref string Price_LabColumnName, ref string Price_ValueColumnName, ref int FloatNum)
        {
            // A null row returns false at once and leaves PriceTable untouched.
            if (GoodsRow != null)
            {
                string GoodsID = "";
                // Each value is read only if its column exists; a missing column leaves the empty
                // string, so a row without item_no still reaches PriceFollow with an empty ID.
                if (GoodsRow.Table.Columns.Contains("item_no"))
                {
                    GoodsID = GoodsRow["item_no"].ToString();
                }
                string UnitID = "";
                if (GoodsRow.Table.Columns.Contains("UnitID"))
                {
                    UnitID = GoodsRow["UnitID"].ToString();
                }
                string UnitName = "";
                if (GoodsRow.Table.Columns.Contains("UnitName"))
                {
                    UnitName = GoodsRow["UnitName"].ToString();
                }
                string URate="";
                if (GoodsRow.Table.Columns.Contains("URate"))
                {
                    URate = GoodsRow["URate"].ToString();
                }
                SelectUtils.PriceFollow(context, ref PriceTable, "", "","","","","", null, GoodsRow, GoodsID, UnitID, UnitName, string.IsNullOrEmpty(URate) ? 1 : System.Convert.ToDouble(URate), null,true,"","", null, null);
                // Success is judged only by whether PriceFollow left any rows: zero rows returns
                // false even if the call itself completed.
                if (PriceTable.Rows.Count == 0)
                {
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// 体统通用查询中设置库存表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="StoreTable">库存表</param>
        /// <param name="GoodsRow">当前行</param>
        /// <param name="Store_LabColumnName">库存标签列名</param>
        /// <param name="Store_ValueColumnName">库存值列名</param>
        /// <param name="FloatNum">保留小数位数</param>
        /// <returns>返回库存表是否设置成功</returns>
        public static bool Show_Goods_Frm_StoreTable(Context context, ref DataTable StoreTable, DataRow GoodsRow, ref string Store_LabColumnName, ref string Store_ValueColumnName, ref int FloatNum)
        {
            return false;
        }
        /// <summary>
        /// 点击库存视图
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsRow">当前行</param>
        /// <param name="StoreID">仓库编号</param>
        public static void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, string StoreID)
        {
        }
        /// <summary>
        /// 点击库存视图
        /// </summary>
        /// <param name="context"></param>
        /// <param name="GoodsRow">当前行</param>
        /// <param name="StoreRow">当前仓库Row</param>
        public static void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, DataRow StoreRow)
        {
        }


    }
}
