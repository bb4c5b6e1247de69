/*
 * Handles taps on two dropdown lists of a bill-entry screen, one for prices and one for batch
 * numbers. Both handlers pick the active control descriptor from the shared ComBox_CtrlIndex: a
 * non-negative value indexes M_CtrlList, and a negative value indexes D_CtrlList. They then map
 * the tapped list position to a row of that descriptor's ComBoxDataTable, store the row, its index
 * and its ID on the descriptor, and write the ID into the control's EditText. The batch handler
 * also fills the stock, production-date and expiry-date controls and calls the User_Change hook.
 * It then hides the keyboard and either adds a goods row or shows the booked stock.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Graphics;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Java.Lang;
using static FentaRix.Global_Variables.FunctionSet;
using Android.Views.Animations;
using Java.Util.Concurrent;
using Android.Graphics.Drawables;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <param name="sender">点击的项</param>
        public virtual void Price_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Without click arguments there is no position to resolve, so the price handler does
            // nothing.
            if (e == null) return;
            try
            {
                int M_CtrlIndex;
                CtrlMessage Ctrl;
                if (ComBox_CtrlIndex >= 0)
                {
                    M_CtrlIndex = ComBox_CtrlIndex;
                    Ctrl = M_CtrlList[M_CtrlIndex];
                }
                else
                {
                    // Negative indexes point into D_CtrlList with an offset of 100, so -103 gives
                    // Abs 103, minus 100, which is D_CtrlList[3].
                    M_CtrlIndex = System.Math.Abs(ComBox_CtrlIndex) - 100;
                    Ctrl = D_CtrlList[M_CtrlIndex];
                }
                // The shown list may not line up with the table rows, so this position is only a
                // fallback until the item text is matched below.
                int index = e.Position;  // the index of the item tapped.
                try
                {
                    if (sender != null)
                    {
                        // The tapped item's text is read from the adapter; a failed cast or a bad
                        // index lands in the empty catch, and e.Position stays as the index.
                        string M_ID = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[index].ItemText.ToString();
                        if (M_ID != "")
                        {
                            // Doubling single quotes keeps the filter expression valid, so text
                            // A'1 becomes 位置='A''1'. Only the first matching row is used, and with
                            // no match the index is left unchanged.
                            DataRow[] fR = Ctrl.ComBoxDataTable.Select("位置='" + M_ID.Replace("'", "''") + "'");
                            if (fR.Length > 0) { index = Ctrl.ComBoxDataTable.Rows.IndexOf(fR[0]); }
                        }
                    }
                }
                catch
                {
                }

                // Only the upper bound is checked; a position past the last table row leaves the
                // descriptor and the control unchanged.
                if (index < Ctrl.ComBoxDataTable.Rows.Count)
                {  //排除其它动作
                    EditText M_Control = (EditText)Ctrl.CtrlName;
                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[index];
                    Ctrl.ComBoxItem_Index = index;
                    // The row's ID column is both the value returned by the control and the text
                    // it shows.
                    Ctrl.ReturnID = Ctrl.Ctrl_SelectDataRow["ID"].ToString();
                    Ctrl.ShowText = Ctrl.ReturnID;
                    // Writing only when the text differs avoids needless updates to the EditText.
                    if (M_Control.Text != Ctrl.ShowText)
                    {
                        M_Control.Text = Ctrl.ShowText;
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure is reported with the handler name and the bill name, which
                // becomes empty when null.
                FunctionSet.MessgeError(this, ex, "", "Price_ItemSelected 价格选择出错", BillName ?? "", true);
            }
        }

        public virtual void BatchNo_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            int index = -1;
            // With no click arguments the handler starts from position 0, and that position is
            // still remapped through the sender's item text when a sender is given.
            if (sender == null && e == null) { index = 0; } else if (e == null) { index = 0; }
            else { index = e.Position; }
            try
            {
                int M_CtrlIndex;
                CtrlMessage Ctrl;
                if (ComBox_CtrlIndex >= 0)
                {
                    M_CtrlIndex = ComBox_CtrlIndex;
                    Ctrl = M_CtrlList[M_CtrlIndex];
                }
                else
                {
                    // Same negative-index offset as in the price handler, so -100 selects
                    // D_CtrlList[0].
                    M_CtrlIndex = System.Math.Abs(ComBox_CtrlIndex) - 100;
                    Ctrl = D_CtrlList[M_CtrlIndex];
                }
                try
                {
                    if (sender != null)
                    {
                        string M_ID = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[index].ItemText.ToString();
                        if (M_ID != "")
                        {
                            DataRow[] fR = Ctrl.ComBoxDataTable.Select("位置='" + M_ID.Replace("'", "''") + "'");
                            if (fR.Length > 0) { index = Ctrl.ComBoxDataTable.Rows.IndexOf(fR[0]); }
                        }
                    }
                }
                catch
                {
                }

                // Same upper-bound guard; everything below runs only when a valid table row was
                // resolved.
                if (index < Ctrl.ComBoxDataTable.Rows.Count)
                {  //排除其它动作
                    EditText M_Control = (EditText)Ctrl.CtrlName;
                    Ctrl.Ctrl_SelectDataRow = Ctrl.ComBoxDataTable.Rows[index];
                    Ctrl.ComBoxItem_Index = index;
                    Ctrl.ReturnID = Ctrl.Ctrl_SelectDataRow["ID"].ToString();
                    Ctrl.ShowText = Ctrl.ReturnID;
                    if (M_Control.Text != Ctrl.ShowText)
                    {
                        M_Control.Text = Ctrl.ShowText;
                    }

                    // The chosen batch's 库存数量 is formatted by DecmailToString and used as both the
                    // value and the text of the stock control. A missing column or a failed cast
                    // is swallowed, and the remaining steps still run.
                    if (Ctrl_D_StockNumber != null)
                    {
                        try
                        {
                            string bll = FunctionSet.DecmailToString(Ctrl.Ctrl_SelectDataRow["库存数量"].ToString());
                            Ctrl_D_StockNumber.ShowText = bll;
                            Ctrl_D_StockNumber.ReturnID = bll;
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                        catch
                        {
                        }
                    }

                    try
                    {
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // Dates are normalised to yyyy-MM-dd; a blank or unparsable production
                            // date clears the field.
                            DateTime tmpProductDate;
                            Ctrl_D_BatchNo_ProductDate.ReturnID = DateTime.TryParse(Ctrl.Ctrl_SelectDataRow["生产日期"].ToString(), out tmpProductDate) ? tmpProductDate.ToString("yyyy-MM-dd") : "";
                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                            {
                                ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                            }
                        }
                    }
                    catch
                    {
                    }
                    try
                    {
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            DateTime tmpValidDate;
                            // Expiry dates follow the same normalisation as production dates, and
                            // an unparsable value clears the field.
                            Ctrl_D_BatchNo_ValidDate.ReturnID = DateTime.TryParse(Ctrl.Ctrl_SelectDataRow["失效日期"].ToString(), out tmpValidDate) ? tmpValidDate.ToString("yyyy-MM-dd") : "";
                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                            {
                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                            }
                        }
                    }
                    catch
                    {
                    }
                    //************过账传值 ****************
                    if (User_Change != null)
                    {
                        // The hook gets the descriptor by ref and the resolved row index. Later
                        // steps use M_Control, which was captured before this call.
                        User_Change.BatchNo_Select_After(this, ref Ctrl, index);
                    }

                    InputMethodManager inputManager = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    // The keyboard is hidden using the token of the control's window, and the
                    // manager is disposed right after.
                    inputManager.HideSoftInputFromWindow(M_Control.WindowToken, 0);
                    inputManager.Dispose();
                    // While a goods row is being edited, the handler stops here and skips both the
                    // goods-list addition and the stock label update.
                    if (IsEditGoodsRow) return;//循环调用

                    if (Check_Barcode.Checked)
                    {
                        // In barcode mode the chosen batch goes straight into the goods list
                        // instead of updating the stock label.
                        AddGoodsList(this, null, -1, true);
                    }
                    else
                    {                  //查询出账存数量，并显示  
                        try
                        {
                            if (SelectRow != null)
                            {
                                try
                                {
                                    if (Lab_StockNum != null)
                                    {
                                        // FindGoodsList supplies the matching row, and its
                                        // D_Qty_ColumnName value is shown as the booked stock.
                                        // With no row the label shows 0, and any error leaves the
                                        // label unchanged.
                                        DataRow xq = FindGoodsList();
                                        if (xq != null)
                                        {
                                            Lab_StockNum.Text = "账存库存:" + DecmailToString(xq[D_Qty_ColumnName].ToString());
                                        }
                                        else
                                        {
                                            Lab_StockNum.Text = "账存库存:0";
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures outside the inner empty catches are reported the same way as in the
                // price handler.
                FunctionSet.MessgeError(this, ex, "", "BatchNo_ItemSelected 价格选择出错", BillName ?? "", true);
            }
        }

    }
}
