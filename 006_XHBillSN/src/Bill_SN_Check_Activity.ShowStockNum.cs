/*
 * Computes the stock quantity for the current row's goods and stores it in the stock-number
 * control's ShowText, gathering stock, batch, position, unit-rate and auxiliary values from
 * whichever bill controls exist. The EditText is updated only when not called from a worker thread
 * and its text differs; otherwise only ShowText changes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Widget;
using Android.Views;
using XH_Bill;
using Android.Runtime;
namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 计算库存数量
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsThread">是否线程中执行</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowStockNum(Context context, bool IsThread = false)
        {
            // Any exception, including one from the stock query, is swallowed, so the displayed
            // quantity simply stays as it was.
            try
            {
                if (Ctrl_D_StockNumber == null)
                    return;//没有设置库存数量控件，直接退出

                //获取仓库ID
                string StockID = "";
                // The detail-level stock control takes precedence over the bill-level one; with
                // neither, an empty stock ID is passed.
                if (Ctrl_D_Stock != null)
                    StockID = Ctrl_D_Stock.ReturnID;//使用单据实体的仓库控件的值
                else if (Ctrl_Bill_Stock != null)
                    StockID = Ctrl_Bill_Stock.ReturnID;//使用单据的仓库控件的值
                //获取批次号
                string BatchNo = "";
                // The batch is read from the displayed text, not from a returned ID.
                if (Ctrl_D_BatchNo != null)
                    BatchNo = Ctrl_D_BatchNo.ShowText;
                //获取库位ID
                string StockPositionID = "";
                if (Ctrl_D_Stock_Position != null)
                    StockPositionID = Ctrl_D_Stock_Position.ReturnID;
                //获取单位换算率
                double URate = 1;
                try
                {
                    // If the unit control, its row or the rate column is missing or unconvertible,
                    // the exception is caught and URate stays 1; a rate of 12 yields URate 12.
                    URate = Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]);//获取实体的单位换算率
                }
                catch { }
                //获取辅助属性
                string Auxiliary = "";
                try
                {
                    // A missing auxiliary control throws here and leaves Auxiliary empty.
                    Auxiliary = Ctrl_D_Auxiliary.ReturnID;
                }
                catch { }
                //获取货位ID
                string GoodsAllocID = "";
                try
                {
                    // This reads the same position control as StockPositionID but is guarded, so a
                    // null control leaves it empty.
                    GoodsAllocID = Ctrl_D_Stock_Position.ReturnID;
                }
                catch { }
                //计算库存数量
                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                    BatchNo, StockID, StockPositionID, URate
                    , ""
                    , ""
                    , GoodsAllocID
                    , Auxiliary);
                //不在线程中执行时更新显示控件Text
                if (!IsThread && ((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                    ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
            }
            catch
            {

            }
        }
    }
}
