/*
 * Looks up the stock quantity for the current bill row and shows it in the stock-number control.
 * The stock, batch, position, unit rate and auxiliary values are read from whichever input
 * controls exist and passed to User_ChangeClass.SelectStockNum. The result always goes into
 * ShowText, but the EditText is updated only when the call is not from a worker thread.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using XH_Bill;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Media;
using Newtonsoft.Json;
using FentaRix;
using static FentaRix.Struct_Class;
using System.Runtime.CompilerServices;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        // 展示库存
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public void ShowStockNum(Context context, bool IsThread = false)
        {

            // Any exception, such as a missing goods ID column or a failed lookup, is swallowed
            // and the shown quantity stays unchanged.
            try
            {
                if (Ctrl_D_StockNumber != null)
                {
                    string Bill_Stock = "";
                    // Detail-level stock wins over the bill header stock. If neither control
                    // exists, an empty stock ID is passed.
                    if (Ctrl_D_Stock != null)
                    {
                        Bill_Stock = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        Bill_Stock = Ctrl_Bill_Stock.ReturnID;
                    }
                    // When this control exists, its ID replaces whichever stock was chosen above.
                    if (Ctrl_Bill_PD_Number != null)
                    {
                        Bill_Stock = Ctrl_Bill_PD_Number.ReturnID;
                    }

                    string Bill_BatchNo = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        Bill_BatchNo = Ctrl_D_BatchNo.ShowText;
                    }

                    string Bill_StockPosition = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        Bill_StockPosition = Ctrl_D_Stock_Position.ReturnID;
                    }

                    // The rate stays 1 when no unit is selected or the rate cannot be converted.
                    double D_URate = 1;

                    try
                    {
                        // A null unit control or a missing rate column throws here, is caught, and
                        // keeps the default.
                        D_URate = Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]);
                    }
                    catch
                    {

                    }

                    string Auxiliary_Name = "";
                    try
                    {
                        Auxiliary_Name = Ctrl_D_Auxiliary.ReturnID;
                    }
                    catch
                    {

                    }

                    // Reads the stock-position ID again and stays empty if that control is
                    // missing.
                    string Product_Data = "";
                    try
                    {
                        Product_Data = Ctrl_D_Stock_Position.ReturnID;
                    }
                    catch
                    {

                    }



                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, this.BillName, this.SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Bill_BatchNo, Bill_Stock, Bill_StockPosition, D_URate, "", "", Product_Data, Auxiliary_Name);
                    // Android views may be changed only on the UI thread, so a worker-thread call
                    // skips this step.
                    if (!IsThread)
                    {
                        // Comparing first avoids rewriting identical text, which would fire
                        // text-change handlers again.
                        if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                        {
                            ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }

                    }
                }
            }
            catch
            {

            }
        }
    }



  }
