/*
 * Shows the stock quantity for the current bill detail row. It reads the goods ID, warehouse,
 * batch, stock position, unit rate and auxiliary value from the form's controls and passes them to
 * User_ChangeClass.SelectStockNum. A missing control leaves its value empty, or the rate at 1, and
 * any failure leaves the field's text unchanged.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>显示库存</summary>
        /// <param name="context">上下文</param>
        /// <param name="IsThread">是否用线程进行计算</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowStockNum(Context context, bool IsThread = false)
        {
            try
            {
                if (Ctrl_D_StockNumber != null)
                {
                    string StockID = "";
                    // The detail-row warehouse takes precedence over the bill-header warehouse; if
                    // neither control exists, StockID stays empty.
                    if (Ctrl_D_Stock != null)
                    {
                        StockID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        StockID = Ctrl_Bill_Stock.ReturnID;
                    }

                    string BatchNo = "";
                    if (Ctrl_D_BatchNo != null) BatchNo = Ctrl_D_BatchNo.ShowText;

                    string StockPO_ID = "";
                    if (Ctrl_D_Stock_Position != null) StockPO_ID = Ctrl_D_Stock_Position.ReturnID;

                    double URate = 1;
                    try
                    {
                        // The rate comes from the URate column of the selected unit row; if the
                        // control, selection or column is missing or not numeric, it stays 1.
                        URate = System.Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]);
                    }
                    catch { }

                    string D_Auxiliary = "";
                    try 
                    {
                        D_Auxiliary = Ctrl_D_Auxiliary.ReturnID;
                    }
                    catch
                    {}

                    string D_Stock_Position = "";
                    try
                    {
                        D_Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                    }
                    catch
                    { }

                    //这里计算库存               
                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), BatchNo, StockID, StockPO_ID, URate, "", "", D_Stock_Position, D_Auxiliary);

                    // When IsThread is true, only ShowText is set and the EditText is not touched;
                    // otherwise the text is written only when it differs.
                    if (!IsThread && ((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                    {
                        ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                    }
                }
            }
            catch
            { }
        }
    }
}
