/*
 * Shows the on-hand stock quantity for the selected goods in the detail quantity control. It
 * gathers warehouse, batch, position, unit-rate and auxiliary values from whichever controls exist
 * and passes them, with the bill name and selected row, to User_ChangeClass.SelectStockNum. The
 * result is stored in ShowText.
 */
using System;
using Android.App;
using Android.Widget;
using Android.OS;
using static FentaRix.Struct_Class;
using Android.Content;
using Android.Views;

namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        //显示即时库存
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ShowStockNum(Context context, bool IsThread = false)
        {
            // Any exception is swallowed, so a failed lookup leaves the previous quantity
            // displayed.
            try
            {
                if (Ctrl_D_StockNumber != null)
                {
                    string StockID = "";
                    // The detail warehouse takes precedence over the header warehouse; with
                    // neither present StockID stays empty.
                    if (Ctrl_D_Stock != null)
                    {
                        StockID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        StockID = Ctrl_Bill_Stock.ReturnID;
                    }

                    string BatchNo = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        BatchNo = Ctrl_D_BatchNo.ShowText;
                    }

                    string D_StockID = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        D_StockID = Ctrl_D_Stock_Position.ReturnID;
                    }

                    // Falls back to a rate of 1 when the unit control, column or value is missing
                    // or not numeric.
                    double USysRate = 1;
                    try { USysRate = System.Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]); }
                    catch { }
                    string D_Auxiliary = "";
                    try { D_Auxiliary = Ctrl_D_Auxiliary.ReturnID; }
                    catch { }
                    string Description = "";
                    // Description repeats the position ID already read into D_StockID.
                    try { Description = Ctrl_D_Stock_Position.ReturnID; }
                    catch { }

                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[this.D_GoodsID_ColumnName].ToString(), BatchNo, StockID, D_StockID, USysRate, "", "", Description, D_Auxiliary);

                    // With IsThread true only ShowText changes; otherwise the EditText is written
                    // only when its text differs.
                    if (!IsThread)
                    if (((EditText)(object)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                    {
                        ((EditText)(object)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                    }
                }
            }
            catch { }
        }

    }
}
