/*
 * Handles a pick from a bill control's dropdown and pushes its effects onto the other controls.
 * The handler decodes which master (M_CtrlList) or detail (D_CtrlList) control is open, then
 * stores the chosen row, return ID and display text on it. It then runs follow-up work chosen by
 * the control's ColumnType: unit rate and price conversion, clearing prices when no batch is set,
 * stock lookups, and batch date filling. Customisation hooks are run, and master controls are
 * written back through M_Ctrl_SetValue. A second routine moves input focus to a control and shows
 * or hides the soft keyboard depending on the device.
 */
using System;
using Environment = System.Environment;
using System.Data;
using System.Text;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Content;
using Android.Provider;
using Android.Net;
using Java.Net;
using Android.Media;
using Android.Content.PM;
using Android;
using Android.Runtime;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Text;


namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// Reads the open control from ComBox_CtrlIndex, which must be set before the dropdown
        /// raises this event, and uses e.Position as a row index into that control's
        /// ComBoxDataTable. It changes CurrentCtrl and the shared Ctrl_* controls in place. Only
        /// master controls are written back through M_Ctrl_SetValue at the end.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void ComBox_ItemSelected(Object sender, AdapterView.ItemClickEventArgs e)
        {
            // A missing event argument gives no position to act on, so nothing is changed.
            if (e == null)
            {
                return;
            }
            // Every exception from the steps below is swallowed by the outer catch, so a failure
            // ends the handler silently and leaves any earlier updates in place.
            try
            {
                //获取点击的控件
                int M_Index = ComBox_CtrlIndex;
                List<FentaRix.Struct_Class.CtrlMessage> CurrentCtrlList;
                FentaRix.Struct_Class.CtrlMessage CurrentCtrl;
                // A negative index marks a detail control and is decoded as |index| - 100; for
                // example -103 gives 3 in D_CtrlList. A zero or positive index is used directly in
                // M_CtrlList.
                if (M_Index < 0)
                {
                    M_Index = Math.Abs(M_Index) - 100;
                    CurrentCtrl = D_CtrlList[M_Index];
                    CurrentCtrlList = D_CtrlList;
                }
                else
                {
                    CurrentCtrl = M_CtrlList[M_Index];
                    CurrentCtrlList = M_CtrlList;
                }
                // A position past the last data row, such as an extra trailing item in the list,
                // is treated as clearing the selection rather than as an error.
                if (e.Position >= CurrentCtrl.ComBoxDataTable.Rows.Count)
                {
                    EditText CurrentCtrlName = (EditText)CurrentCtrl.CtrlName;

                    // The cleared state is a null row, index -1 and empty ReturnID and ShowText,
                    // which the later checks treat as nothing chosen.
                    CurrentCtrl.Ctrl_SelectDataRow = null;
                    CurrentCtrl.ComBoxItem_Index = -1;
                    CurrentCtrl.ReturnID = "";
                    CurrentCtrl.ShowText = "";
                    // Text is assigned only when it differs, so an unchanged value does not
                    // trigger the EditText's text-change handling.
                    if (CurrentCtrlName.Text != CurrentCtrl.ShowText)
                    {
                        CurrentCtrlName.Text = CurrentCtrl.ShowText;
                    }
                }
                else
                {
                    // Only in debug state, the display-column setting is checked before it is
                    // used. A bad definition produces a message naming the control and data field.
                    if (FentaRix.Global_Variables.IsDebugState)
                    {
                        try
                        {
                            string ComBox_DisplayColumn = CurrentCtrl.Ctrl_DataRow[BillSetClass.FKey_DisplayColumns].ToString();
                            string CtrlName = CurrentCtrl.Ctrl_DataRow[BillSetClass.FKey_ControlName].ToString();
                            string ColumnName = CurrentCtrl.Ctrl_DataRow[BillSetClass.FKey_ColumnName].ToString();
                            if (string.IsNullOrWhiteSpace(ComBox_DisplayColumn))
                            {
                                throw new Exception("控件: " + CtrlName + "" + Environment.NewLine + "数据字段:" + ColumnName + "" + Environment.NewLine + "ComBox_DisplayColumn 没有定义!");
                            }
                            // The setting must split on ',' into exactly two parts, and both parts
                            // must be columns of the dropdown table.
                            if (ComBox_DisplayColumn.Split(',').Length != 2)
                            {
                                throw new Exception("控件: " + CtrlName + "" + Environment.NewLine + "数据字段:" + ColumnName + "" + Environment.NewLine + "ComBox_DisplayColumn 定义错误!" + Environment.NewLine + "(，分割出的列名不在返回的数据中)" + Environment.NewLine + "物理定义:" + ComBox_DisplayColumn + "");
                            }
                            if (!CurrentCtrl.ComBoxDataTable.Columns.Contains(ComBox_DisplayColumn.Split(',')[0].ToString()))
                            {
                                throw new Exception("控件: " + CtrlName + "" + Environment.NewLine + "数据字段:" + ColumnName + "" + Environment.NewLine + "错误列名:" + ComBox_DisplayColumn.Split(',')[0].ToString() + "");
                            }
                            if (!CurrentCtrl.ComBoxDataTable.Columns.Contains(ComBox_DisplayColumn.Split(',')[1].ToString()))
                            {
                                throw new Exception("控件: " + CtrlName + "" + Environment.NewLine + "数据字段:" + ColumnName + "" + Environment.NewLine + "错误列名:" + ComBox_DisplayColumn.Split(',')[1].ToString() + "");
                            }
                        }
                        catch (Exception ex)
                        {
                            // The error is reported to the user and then rethrown. Because the
                            // outer catch swallows it, this stops the selection from being
                            // applied.
                            Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "XHLibrary", BillName + "(Debug验证)", true);
                            throw new Exception(ex.Message, ex);
                        }
                    }


                    string CtrlName_DisplayColumns = "";
                    string CtrlName_ReturnIDColumns = "";
                    // The second part of the setting is the column shown in the box and the first
                    // is the column returned as ID. For example, "a,b" shows column b and returns
                    // column a.
                    CtrlName_DisplayColumns = CurrentCtrl.Ctrl_DataRow[BillSetClass.FKey_DisplayColumns].ToString().Split(',')[1].ToString();
                    CtrlName_ReturnIDColumns = CurrentCtrl.Ctrl_DataRow[BillSetClass.FKey_DisplayColumns].ToString().Split(',')[0].ToString();
                    EditText CurrentCtrlName = (EditText)CurrentCtrl.CtrlName;


                    // The selected row is kept on the control so that the later branches can read
                    // extra columns such as the unit rate, barcode or batch dates from it.
                    CurrentCtrl.Ctrl_SelectDataRow = CurrentCtrl.ComBoxDataTable.Rows[e.Position];
                    CurrentCtrl.ComBoxItem_Index = e.Position;
                    CurrentCtrl.ReturnID = CurrentCtrl.Ctrl_SelectDataRow[CtrlName_ReturnIDColumns].ToString();
                    CurrentCtrl.ShowText = CurrentCtrl.Ctrl_SelectDataRow[CtrlName_DisplayColumns].ToString();
                    if (CurrentCtrlName.Text != CurrentCtrl.ShowText)
                    {
                        CurrentCtrlName.Text = CurrentCtrl.ShowText;
                    }
                    // Unit selection: the bill's rate and price are rescaled from the previous
                    // unit rate, held in _FUnitRate, to the new unit's rate.
                    if (CurrentCtrl.ColumnType == BillSetClass.CShort_UnitID)
                    {
                        //------------------单位转换-----------------------
                        try
                        {
                            // The "after" hook receives _FUnitRate while it still holds the old
                            // rate, because the field is only updated further down.
                            User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrentCtrl, _FUnitRate);

                            if (Ctrl_D_UnitRate != null)
                            {
                                EditText D_UnitRate_Name = (EditText)Ctrl_D_UnitRate.CtrlName;
                                // The unit-rate control shows the new unit's rate taken from the
                                // selected row, and its ReturnID is set to the same value.
                                Ctrl_D_UnitRate.ShowText = CurrentCtrl.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                                if (D_UnitRate_Name.Text != Ctrl_D_UnitRate.ShowText)
                                {
                                    D_UnitRate_Name.Text = Ctrl_D_UnitRate.ShowText;
                                }
                            }
                            if (Ctrl_D_Price != null)
                            {

                                EditText D_Price_Name = (EditText)Ctrl_D_Price.CtrlName;
                                if (!string.IsNullOrWhiteSpace(D_Price_Name.Text))
                                {
                                    // New price = current price × new rate ÷ old rate, rounded to
                                    // 2 decimals away from zero. For example, 144 at old rate 12
                                    // with new rate 1 gives 144 × 1 ÷ 12 = 12.00. A non-numeric
                                    // price text throws here and skips the rest of this unit
                                    // block.
                                    Ctrl_D_Price.ShowText = Math.Round((Convert.ToDouble(D_Price_Name.Text) * Convert.ToDouble(CurrentCtrl.Ctrl_SelectDataRow[URate_ColumnName])) / _FUnitRate, 2, MidpointRounding.AwayFromZero).ToString();
                                }
                                else
                                {
                                    // A blank price becomes "0" instead of being converted.
                                    Ctrl_D_Price.ShowText = "0";
                                }
                                Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                                if (D_Price_Name.Text != Ctrl_D_Price.ShowText)
                                {
                                    D_Price_Name.Text = Ctrl_D_Price.ShowText;
                                }
                                try
                                {
                                    // The client control is used as the master base for price
                                    // lookup if present, otherwise the supplier control, otherwise
                                    // none.
                                    FentaRix.Struct_Class.CtrlMessage M_BaseCtrl = null;

                                    if (Ctrl_Bill_Client != null)
                                    {
                                        M_BaseCtrl = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        M_BaseCtrl = Ctrl_Bill_Supplier;
                                    }
                                    // The detail base is the detail stock control, then the bill
                                    // stock control, then the PD number control, whichever exists
                                    // first.
                                    FentaRix.Struct_Class.CtrlMessage D_BaseCtrl = null;

                                    if (Ctrl_D_Stock != null)
                                    {
                                        D_BaseCtrl = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        D_BaseCtrl = Ctrl_Bill_Stock;
                                    }
                                    else if (Ctrl_Bill_PD_Number != null)
                                    {
                                        D_BaseCtrl = Ctrl_Bill_PD_Number;
                                    }

                                    string _D_BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        _D_BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }
                                    string _VIPCard = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        _VIPCard = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    // Reloads the price dropdown for the current goods row
                                    // (SelectRow) in the new unit, passing the unit ID, name and
                                    // rate from the selected unit row.
                                    Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE
                                                                                            , Bill_TypeID, M_BaseCtrl
                                                                                            , SelectRow, SelectRow[D_GoodsID_ColumnName].ToString()
                                                                                            , CurrentCtrl.Ctrl_SelectDataRow[URate_UnitID].ToString(), CurrentCtrl.Ctrl_SelectDataRow[URate_UnitName].ToString(), Convert.ToDouble(CurrentCtrl.Ctrl_SelectDataRow[URate_ColumnName])
                                                                                            , D_BaseCtrl, false, _D_BatchNo, _VIPCard, M_CtrlList, D_CtrlList);
                                    // The list starts as one empty item, so an empty price table
                                    // still gives a one-element list.
                                    Ctrl_D_Price.ComBox_Items = new string[1]; Ctrl_D_Price.ComBox_Items[0] = "";
                                    if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int M_ComBox = 0; M_ComBox < Ctrl_D_Price.ComBoxDataTable.Rows.Count; M_ComBox++)
                                    {
                                        // Price list entries are taken from the "批号" column of the
                                        // returned table.
                                        Ctrl_D_Price.ComBox_Items[M_ComBox] = Ctrl_D_Price.ComBoxDataTable.Rows[M_ComBox]["批号"].ToString();
                                    }
                                }
                                catch
                                {
                                }

                            }
                            try
                            {
                                // The barcode is copied only when the unit table carries a "条码"
                                // column; any failure here is swallowed without affecting the
                                // other steps.
                                if (CurrentCtrl.ComBoxDataTable.Columns.Contains("条码"))
                                {
                                    Ctrl_D_BarCode.ShowText = CurrentCtrl.Ctrl_SelectDataRow["条码"].ToString();
                                    if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                    {
                                        EText_Barcode.Text = Ctrl_D_BarCode.ShowText;
                                    }
                                }
                            }
                            catch
                            {
                            }
                            // The "before" hook runs last in this block, after price and barcode
                            // have been updated. Any earlier exception in the block skips it.
                            User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref CurrentCtrl, _FUnitRate);
                        }
                        catch
                        {
                        }
                        try
                        {
                            FentaRix.Struct_Class.CtrlMessage U_ChangeCtrl = CurrentCtrl;
                            // Kept in its own try so the new rate is stored even if the conversion
                            // above failed. It must come after the rescale, which divides by the
                            // old rate.
                            _FUnitRate = Convert.ToDouble(U_ChangeCtrl.Ctrl_SelectDataRow[URate_ColumnName]);
                        }
                        catch
                        {
                        }

                    }

                    // Goods-number selection: when the batch text equals the empty placeholder,
                    // the price, tax and (optionally) discount controls are reset to "0".
                    if (CurrentCtrl.ColumnType == BillSetClass.CShort_GoodsNumber)
                    {
                        //-----------根据批号设置打折点-------------
                        try
                        {
                            FentaRix.Struct_Class.CtrlMessage CtrlB = CurrentCtrl;
                            string D_BatchNo = (CtrlB.CtrlName as EditText).Text;
                            // The comparison is against Billset.EText_Click_Null_String, the text
                            // the control holds when it has no value, not against an empty string.
                            if (D_BatchNo == Billset.EText_Click_Null_String)
                            {
                                //-----------批号没数据时清空打折点-------------


                                if (Ctrl_D_Price != null)
                                {
                                    FentaRix.Struct_Class.CtrlMessage BP_Comp = Ctrl_D_Price;
                                    EditText Ctrl_UnitNameText = (EditText)BP_Comp.CtrlName;
                                    Ctrl_D_Price.ShowText = "0";
                                    Ctrl_D_Price.ReturnID = "0";

                                    if (Ctrl_UnitNameText.Text != Ctrl_D_Price.ShowText)
                                    {
                                        Ctrl_UnitNameText.Text = Ctrl_D_Price.ShowText;
                                    }
                                }
                                if (Ctrl_D_Tax != null)
                                {
                                    FentaRix.Struct_Class.CtrlMessage TaxComp = Ctrl_D_Tax;
                                    EditText Ctrl_UnitNameText = (EditText)TaxComp.CtrlName;
                                    Ctrl_D_Tax.ShowText = "0";
                                    Ctrl_D_Tax.ReturnID = "0";

                                    if (Ctrl_UnitNameText.Text != Ctrl_D_Tax.ShowText)
                                    {
                                        Ctrl_UnitNameText.Text = Ctrl_D_Tax.ShowText;
                                    }
                                }
                                // Discount is zeroed only when IsGifi_Discount_Zore is set; price
                                // and tax are zeroed whenever their controls exist.
                                if (IsGifi_Discount_Zore && Ctrl_D_Discount != null)
                                {
                                    FentaRix.Struct_Class.CtrlMessage BatchNoComp = Ctrl_D_Discount;
                                    EditText Ctrl_BatchNoText = (EditText)BatchNoComp.CtrlName;
                                    Ctrl_D_Discount.ShowText = "0";
                                    Ctrl_D_Discount.ReturnID = "0";
                                    if (Ctrl_BatchNoText.Text != Ctrl_D_Discount.ShowText)
                                    {
                                        Ctrl_BatchNoText.Text = Ctrl_D_Discount.ShowText;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                    // Stock-position selection: recomputes the on-hand quantity for the current
                    // goods at that position.
                    if (CurrentCtrl.ColumnType == BillSetClass.CShort_D_Stock_Position)
                    {
                        //------------------------------------按商品库位显示库存
                        string _D_StockPositionID = "";
                        if (Ctrl_D_Stock_Position != null)
                        {
                            _D_StockPositionID = Ctrl_D_Stock_Position.ReturnID;
                        }
                        string _D_BatchNo = "";
                        if (Ctrl_D_BatchNo != null)
                        {
                            _D_BatchNo = Ctrl_D_BatchNo.ShowText;
                        }

                        string _StockID = "";
                        if (Ctrl_Bill_Stock != null)
                        {
                            _StockID = Ctrl_Bill_Stock.ReturnID;
                        }
                        // A detail stock ID that is not empty overrides the bill-level stock ID,
                        // so the line's own stock takes precedence.
                        if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                        {
                            _StockID = Ctrl_D_Stock.ReturnID;
                        }
                        if (Ctrl_D_StockNumber != null && SelectRow != null)
                        {
                            // Requires a current goods row; without SelectRow the quantity control
                            // is left unchanged.
                            Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName
                                                                                , SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _D_BatchNo, _StockID, _D_StockPositionID, 1
                                                                                , "", "", "", "");

                            if ((Ctrl_D_StockNumber.CtrlName as EditText).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                (Ctrl_D_StockNumber.CtrlName as EditText).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                    }
                    // Batch selection: reloads the batch list for the goods and syncs the
                    // read-only batch, production date and valid date controls, then refreshes the
                    // stock quantity.
                    if (CurrentCtrl.ColumnType == BillSetClass.CShort_D_BatchNo || CurrentCtrl.ColumnType == BillSetClass.CShort_D_BatchNo1)
                    {
                        //----------------------允许自己定义的变动
                        if (User_Change != null)
                        {
                            // The custom stock hook runs before the batch list is rebuilt and may
                            // change CurrentCtrl through the ref.
                            User_Change.Bill_StockChange_Last(ref CurrentCtrl);
                        }
                        //---------------重新按批号取相关信息
                        string _TempBatchNo = "";
                        if (SelectRow != null)
                        {
                            int M_CtrlIndex = -1;
                            string _D_StockPositionID = "";
                            if (Ctrl_D_Stock_Position != null)
                            {
                                _D_StockPositionID = Ctrl_D_Stock_Position.ReturnID;
                            }
                            string _BatchStockID = "";
                            if (Ctrl_Bill_Stock != null)
                            {
                                _BatchStockID = Ctrl_Bill_Stock.ReturnID;
                            }
                            if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                            {
                                _BatchStockID = Ctrl_D_Stock.ReturnID;
                            }
                            // Each batch-related control is processed only if IsBatchonType
                            // accepts it for this goods. That call may also modify the control
                            // through its ref argument.
                            if (Ctrl_D_BatchNo != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                            {
                                string _CurStockotuID = "";
                                // The detail stock id, or else the bill stock id, serves as the
                                // stock id for the batch lookup.
                                _CurStockotuID = _BatchStockID;
                                // The lookup uses the same stock rule as above, where the detail
                                // stock overrides the bill stock, plus the stock position and the
                                // current detail table.
                                Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _CurStockotuID, _D_StockPositionID, D_DataTable, "", "", "", "", "");
                                Ctrl_D_BatchNo.ComBox_Items = new string[1];
                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                }
                                string CurShowText = Ctrl_D_BatchNo.ShowText.Trim();
                                // Every row is scanned and no loop exits early, so if several
                                // rows' "显示" values match the trimmed ShowText, the last match
                                // wins.
                                for (int UI = 0; UI < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; UI++)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items[UI] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[UI]["批号"].ToString();
                                    if (!string.IsNullOrWhiteSpace(CurShowText) && Ctrl_D_BatchNo.ComBoxDataTable.Rows[UI]["显示"].ToString().Trim() == CurShowText)
                                    {
                                        M_CtrlIndex = UI;
                                    }
                                }
                                // Only a read-only batch control is corrected: with no match its
                                // value is cleared, otherwise its item index is set to the matched
                                // row.
                                if (Ctrl_D_BatchNo.IsReadOnly)
                                {
                                    if (M_CtrlIndex == -1)//如果未找到时清空批号
                                    {
                                        Ctrl_D_BatchNo.ShowText = "";
                                        Ctrl_D_BatchNo.ReturnID = "";
                                        if ((Ctrl_D_BatchNo.CtrlName as EditText).Text != Ctrl_D_BatchNo.ShowText)
                                        {
                                            (Ctrl_D_BatchNo.CtrlName as EditText).Text = Ctrl_D_BatchNo.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        Ctrl_D_BatchNo.ComBoxItem_Index = M_CtrlIndex;
                                    }
                                }
                            }
                            // Relies on M_CtrlIndex from the batch step. If that step did not run,
                            // the index stays -1 and a read-only production date is cleared.
                            if (Ctrl_D_BatchNo_ProductDate != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate))
                            {
                                if (Ctrl_D_BatchNo_ProductDate.IsReadOnly)
                                {
                                    if (M_CtrlIndex == -1)//如果未找到时清空批号
                                    {
                                        Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = "";
                                        if ((Ctrl_D_BatchNo_ProductDate.CtrlName as EditText).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            (Ctrl_D_BatchNo_ProductDate.CtrlName as EditText).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        // The production date comes from the matched row's "日期"
                                        // column, and ReturnID mirrors ShowText.
                                        Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[M_CtrlIndex]["日期"].ToString();
                                        Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;

                                        if ((Ctrl_D_BatchNo_ProductDate.CtrlName as EditText).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                        {
                                            (Ctrl_D_BatchNo_ProductDate.CtrlName as EditText).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                        }
                                    }
                                }

                            }
                            if (Ctrl_D_BatchNo_ValidDate != null && User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate))
                            {
                                if (Ctrl_D_BatchNo_ValidDate.IsReadOnly)
                                {
                                    if (M_CtrlIndex == -1)//如果未找到时清空批号
                                    {
                                        Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = "";
                                        if ((Ctrl_D_BatchNo_ValidDate.CtrlName as EditText).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            (Ctrl_D_BatchNo_ValidDate.CtrlName as EditText).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                    else
                                    {
                                        // The valid date comes from the "有效期" column, set into
                                        // ReturnID first and then copied to ShowText.
                                        Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[M_CtrlIndex]["有效期"].ToString();
                                        Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;

                                        if ((Ctrl_D_BatchNo_ValidDate.CtrlName as EditText).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                        {
                                            (Ctrl_D_BatchNo_ValidDate.CtrlName as EditText).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                        }
                                    }
                                }

                            }


                            if (Ctrl_D_BatchNo != null)
                            {
                                _TempBatchNo = Ctrl_D_BatchNo.ShowText;
                            }
                            // The quantity is recomputed with the batch text as it stands after
                            // the steps above, which may be the cleared value.
                            if (Ctrl_D_StockNumber != null)
                            {
                                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName
                                                            , SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), _TempBatchNo
                                                            , _BatchStockID, _D_StockPositionID, 1, "", "", "", "");

                                if ((Ctrl_D_StockNumber.CtrlName as EditText).Text != Ctrl_D_StockNumber.ShowText)
                                {
                                    (Ctrl_D_StockNumber.CtrlName as EditText).Text = Ctrl_D_StockNumber.ShowText;
                                }
                            }
                        }

                    }

                    // For these column types the quantity already entered for the current goods is
                    // shown in the check-number label.
                    if (CurrentCtrl.ColumnType == BillSetClass.CShort_UnitID || CurrentCtrl.ColumnType == BillSetClass.CShort_GoodsNumber
                       || CurrentCtrl.ColumnType == BillSetClass.CShort_D_BatchNo || CurrentCtrl.ColumnType == BillSetClass.CShort_D_BatchNo1
                       || CurrentCtrl.ColumnType == BillSetClass.CShort_D_Stock || CurrentCtrl.ColumnType == BillSetClass.CShort_BarcodeMSg
                       || CurrentCtrl.ColumnType == BillSetClass.CShort_SelectD_DataTable)
                    {
                        try
                        {
                            if (SelectRow != null)
                            {
                                try
                                {
                                    if (TextView_Check_Number != null)
                                    {
                                        // FindGoodsList supplies the matching detail row. When
                                        // none is found the label shows "0", and a null from the
                                        // formatter shows an empty string.
                                        DataRow _Temp_D_DataRow = FindGoodsList();
                                        if (_Temp_D_DataRow != null)
                                        {
                                            TextView_Check_Number.Text = Global_Variables.FunctionSet.DecmailToString(_Temp_D_DataRow[D_Qty_ColumnName].ToString()) ?? "";
                                        }
                                        else
                                        {
                                            TextView_Check_Number.Text = "0";
                                        }
                                    }
                                }
                                catch
                                {
                                }

                            }
                        }
                        catch
                        {

                        }
                    }


                    //----------------------允许自己定义的变动
                    if (User_Change != null)
                    {
                        // The custom combo hook is told whether the control belongs to the master
                        // list (true) or not (false).
                        if (!M_CtrlList.Contains(CurrentCtrl))
                        {
                            User_Change.ComBox_Change(this, false, ref CurrentCtrl, ref M_CtrlList, ref D_CtrlList);

                        }
                        else
                        {
                            User_Change.ComBox_Change(this, true, ref CurrentCtrl, ref M_CtrlList, ref D_CtrlList);
                        }
                    }
                    // Checked after the hook because the hook may replace CurrentCtrl. Only
                    // master-list controls are written back here.
                    if (M_CtrlList.Contains(CurrentCtrl))
                    {
                        M_Ctrl_SetValue(CurrentCtrl, ref CurrentCtrlList);

                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Posts a block to the UI thread of the given context, which must be an Activity. A failed
        /// cast or any other exception is swallowed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CreateSelectDataRow(Context context)
        {
            try
            {
                (context as Activity).RunOnUiThread(() =>
                {
                    //创建匹配SQL
                    StringBuilder _Sqltext = new StringBuilder();


                }
                );
            }
            catch
            {
            }

        }


        /// <summary>
        /// Moves focus to the given control and decides whether the soft keyboard is shown.
        /// CurrentCtrl.CtrlName must be an EditText, and a null control is ignored.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void GoToCurrsors(Context context, ref FentaRix.Struct_Class.CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            if (CurrentCtrl != null)
            {
                // Controls with InputTypes.Null take no typing, so they receive neither focus nor
                // keyboard handling.
                if ((CurrentCtrl.CtrlName as EditText).InputType != InputTypes.Null)
                {
                    (CurrentCtrl.CtrlName as EditText).Focusable = true;
                    (CurrentCtrl.CtrlName as EditText).FocusableInTouchMode = true;
                    (CurrentCtrl.CtrlName as EditText).RequestFocus();
                    Android.Views.InputMethods.InputMethodManager imm = (Android.Views.InputMethods.InputMethodManager)GetSystemService(InputMethodService);

                    if (IsShowPrint)
                    {
                        // The keyboard is forced on only when IsShowPrint is true and the device
                        // string Android_Number_ALL contains "MK", "X5" or "DT".
                        if (Global_Variables.CommonVariable.Android_Number_ALL.Contains("MK") || Global_Variables.CommonVariable.Android_Number_ALL.Contains("X5") || Global_Variables.CommonVariable.Android_Number_ALL.Contains("DT"))
                        {
                            // ToggleSoftInput toggles the keyboard rather than setting it, so the
                            // result depends on whether the keyboard was already visible.
                            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                        }
                        else
                        {
                            imm.HideSoftInputFromWindow((CurrentCtrl.CtrlName as EditText).WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                        }
                    }
                    else
                    {
                        // When IsShowPrint is false, the keyboard is hidden for the control's
                        // window while focus still moves.
                        imm.HideSoftInputFromWindow((CurrentCtrl.CtrlName as EditText).WindowToken, Android.Views.InputMethods.HideSoftInputFlags.None);
                    }
                }
            }
        }



    }
}
