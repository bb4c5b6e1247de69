/*
 * Fills the bill form's stock-on-hand field. It reads the warehouse, batch, position, unit factor,
 * colour, size and auxiliary selections from whichever controls exist. It passes them, with the
 * selected row and its goods ID, to User_ChangeClass.SelectStockNum and stores the returned text
 * on the stock-number control. The visible editor text is written only when IsThread is false. Any
 * exception leaves the field as it was.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        /// <summary>
        /// 显示库房现存量
        /// </summary>
        /// <param name="context">上下文环境</param>
        public void ShowStockNum(Context context, bool IsThread = false)
        {
            try
            {
                // Forms without a stock-number control are skipped entirely.
                if (Ctrl_D_StockNumber != null)
                {
                    String StockID = "";
                    // The line-level warehouse takes precedence over the bill-header warehouse,
                    // and an empty ID is passed when neither control exists.
                    if (Ctrl_D_Stock != null)
                    {
                        StockID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        StockID = Ctrl_Bill_Stock.ReturnID;
                    }
                    String BatchNo = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        BatchNo = Ctrl_D_BatchNo.ShowText;
                    }
                    String SPosition = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        SPosition = Ctrl_D_Stock_Position.ReturnID;
                    }
                    // Stays 1 when the unit control, its selected row or the price column is
                    // missing or not numeric.
                    Double CalcNumber = 1d;
                    try
                    {
                        CalcNumber = Convert.ToDouble(this.Ctrl_D_UnitName.Ctrl_SelectDataRow[PriceColumnName]);
                    }
                    catch
                    {
                    }
                    String size = "";
                    String color = "";
                    // Each of these reads stays an empty string when its control is null or the
                    // read throws.
                    try
                    {
                        color = Ctrl_D_Color.ReturnID;

                    }
                    catch
                    {

                    }
                    try
                    {
                        size = Ctrl_D_Size.ReturnID;

                    }
                    catch
                    {

                    }
                    String auxiliary = "";
                    try
                    {
                        auxiliary = Ctrl_D_Auxiliary.ReturnID;

                    }
                    catch
                    {

                    }
                    String Buyer = "";
                    try
                    {
                        Buyer = Ctrl_D_Stock_Position.ReturnID;

                    }
                    catch
                    {

                    }
                    // If no row is selected or the goods ID value is null, this line throws and
                    // the outer catch skips the update.
                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), BatchNo, StockID, SPosition, CalcNumber, size, color, Buyer, auxiliary);
                    // The widget is left alone when called with IsThread set, and the text is
                    // compared first so identical text is not reassigned.
                    if (!IsThread && ((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                    {
                        ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
