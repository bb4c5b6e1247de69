/*
 * Handles a pick from a drop-down list on the bill entry screen. It finds which bound control the
 * pick belongs to, stores the chosen DataRow, its display text and its ID on that control's
 * CtrlMessage, and writes the text into the control's EditText. SelectedRowIndex must be set
 * before the list opens: zero or more picks a header control in M_CtrlList, and a negative value
 * offset by 100 picks a detail control in D_CtrlList. Both branches then run the same steps: unit
 * picks rescale the price and reload price choices, a zero price clears tax and discount, stock
 * picks reload stock quantity and batch data, and several types refresh the quantity label. Last,
 * billCheckHandler is told of the change and header controls go through M_Ctrl_SetValue, while
 * ShowOnUiThread posts a post-scan refresh onto the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Widget;
using Android.Content;

using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 下拉框选中单据
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // With no event args there is no Position to read, so the pick is ignored and no
            // control state changes.
            if (e == null)
            {
                return;
            }
            // Everything below runs inside one catch-all. Any exception, including the one
            // rethrown by the debug check, ends the handler silently, and fields already updated
            // before the throw keep their new values.
            try
            {
                // Only the detail branch sets this, to the D_CtrlList index decoded from
                // SelectedRowIndex; the header branch leaves it at -1.
                int detailIndex = -1;
                // SelectedRowIndex tells which control opened the list. Zero or more is a direct
                // M_CtrlList index. A negative value is a detail control and is decoded below by
                // dropping the sign and subtracting 100.
                int Ctrl_Type = SelectedRowIndex;
                // Holds the list the selected control came from. It is handed by ref to
                // M_Ctrl_SetValue at the end of a branch.
                List<CtrlMessage> ctrlList = null;
                CtrlMessage selectedCtrl;
                if (Ctrl_Type >= 0)// 单据
                {
                    // Header (bill-level) control: SelectedRowIndex is used as the M_CtrlList
                    // index as it stands, so 2 selects M_CtrlList[2].
                    selectedCtrl = M_CtrlList[Ctrl_Type];
                    ctrlList = M_CtrlList;

                    // Position counts list items and ComBoxDataTable rows line up with items from
                    // index 0. A Position at or past the row count has no backing row, for example
                    // any pick while the table is empty, so the selection is cleared instead of
                    // indexed.
                    if (e.Position >= selectedCtrl.ComBoxDataTable.Rows.Count)
                    {
                        EditText ctrl = (EditText)selectedCtrl.CtrlName;

                        // The row, the index, the ID and the text are reset together so they stay
                        // consistent with each other; -1 is the index meaning nothing is selected.
                        selectedCtrl.Ctrl_SelectDataRow = null;
                        selectedCtrl.ComBoxItem_Index = -1;
                        selectedCtrl.ReturnID = "";
                        selectedCtrl.ShowText = "";

                        // The EditText is written only when its text differs, so text-change
                        // listeners on the widget are not triggered for a value that is unchanged.
                        if (ctrl.Text != selectedCtrl.ShowText)
                        { ctrl.Text = selectedCtrl.ShowText; }
                    }
                    else
                    {
                        // In debug mode the control's binding rule is checked before it is used,
                        // so a misconfigured rule produces a readable message naming the rule
                        // instead of a bare column-lookup failure further down.
                        if (Global_Variables.IsDebugState)
                        {
                            try
                            {

                                // DataBind_Data holds two comma-separated column names of
                                // ComBoxDataTable. The first is the display column and the second
                                // the ID column. Tag and DataBind_DataField are read only to name
                                // the rule in the messages.
                                string SourceTable = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString();
                                string DeBugName = selectedCtrl.Ctrl_DataRow["Tag"].ToString();
                                string Column_Name = selectedCtrl.Ctrl_DataRow["DataBind_DataField"].ToString();

                                // First rule: the binding must not be empty or whitespace.
                                if (String.IsNullOrWhiteSpace(SourceTable))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】绑定来源表为空，规则列名【" + Column_Name + "】,参数值【" + SourceTable + "】");

                                }

                                // Second rule: the binding must contain exactly one comma.
                                // "Name,ID" splits into 2 parts and passes, while "Name" gives 1
                                // part and "A,B,C" gives 3, and both fail. Parts are not trimmed,
                                // so "Name, ID" yields the column name " ID" with a leading space.
                                if (SourceTable.Split(',').Length != 2)
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】设置不对,规则列名【" + Column_Name + "】,参数值【" + SourceTable + "】,应为【A，B】");
                                }
                                // Third rule: the display column (part 0) must exist in the
                                // combo's data table.
                                if (!selectedCtrl.ComBoxDataTable.Columns.Contains(SourceTable.Split(',')[0].ToString()))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】列不存在,规则列名【" + Column_Name + "】,列名【" + SourceTable.Split(',')[0].ToString() + "】");
                                }
                                // Fourth rule: the ID column (part 1) must exist too. With all
                                // four rules passing, the two row lookups for ReturnID and
                                // ShowText below find their columns.
                                if (!selectedCtrl.ComBoxDataTable.Columns.Contains(SourceTable.Split(',')[1].ToString()))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】列不存在,规则列名【" + Column_Name + "】,列名【" + SourceTable.Split(',')[1].ToString() + "】");
                                }
                            }
                            catch (Exception Ero)
                            {
                                // The error is reported through FunctionSet.MessgeError with a
                                // debug caption that includes BillName, and the exception object
                                // is passed along for detail.
                                Global_Variables.FunctionSet.MessgeError(this, Ero, Ero.Message, "调试错误", BillName + " 调试规则错误", true);
                                // Rethrowing with the original as inner exception sends control to
                                // the outer catch-all. The handler therefore stops here, before
                                // the control's row, index, ID or text are changed.
                                throw new Exception(Ero.Message, Ero);
                            }
                        }

                        string ReturnID = "";
                        string ShowText = "";
                        // Part 1 of the binding names the ID column and part 0 the display column.
                        // With "Name,ID", ReturnID later comes from column ID and ShowText from
                        // column Name of the picked row. Outside debug mode a binding without a
                        // comma makes index [1] throw, and the outer catch swallows it.
                        ReturnID = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString().Split(',')[1].ToString();
                        ShowText = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString().Split(',')[0].ToString();

                        // CtrlName holds the on-screen widget and is cast to EditText. A
                        // combo-backed control whose widget is another type throws here, which
                        // ends the handler through the outer catch.
                        EditText ctrl = (EditText)selectedCtrl.CtrlName;

                        // The picked row is stored first because ReturnID and ShowText are read
                        // from it on the next lines. The unit steps below also read the rate, unit
                        // ID, unit name and barcode columns from this same stored row.
                        selectedCtrl.Ctrl_SelectDataRow = selectedCtrl.ComBoxDataTable.Rows[e.Position];
                        selectedCtrl.ComBoxItem_Index = e.Position;
                        selectedCtrl.ReturnID = selectedCtrl.Ctrl_SelectDataRow[ReturnID].ToString();
                        selectedCtrl.ShowText = selectedCtrl.Ctrl_SelectDataRow[ShowText].ToString();

                        if (ctrl.Text != selectedCtrl.ShowText)
                        { ctrl.Text = selectedCtrl.ShowText; }


                        // Unit pick. The whole block runs under a catch-all, so a failure in any
                        // helper skips the rest of the block. The _FUnitRate update after it still
                        // runs.
                        if (selectedCtrl.ColumnType == "Unit")
                        {
                            try
                            {
                                // This call runs while _FUnitRate still holds the previous unit's
                                // rate, because the field is overwritten only after this block.
                                // The control lists and the selected control are passed by ref, so
                                // the call can replace them.
                                User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID,
                                ref M_CtrlList,
                                ref D_CtrlList,
                                ref selectedCtrl,
                                _FUnitRate);

                                // When the unit-rate field exists it shows the new unit's rate,
                                // read from the URate_ColumnName column of the picked unit row.
                                // ShowText and ReturnID are kept equal.
                                if (Ctrl_D_UnitRate != null)
                                {
                                    EditText ctrl_UnitRate = (EditText)Ctrl_D_UnitRate.CtrlName;

                                    Ctrl_D_UnitRate.ShowText = selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                    Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                                    if (ctrl_UnitRate.Text != Ctrl_D_UnitRate.ShowText)
                                    { ctrl_UnitRate.Text = Ctrl_D_UnitRate.ShowText; }
                                }

                                if (Ctrl_D_Price != null)
                                {
                                    EditText ctrl_Price = (EditText)Ctrl_D_Price.CtrlName;

                                    if (!String.IsNullOrWhiteSpace(ctrl_Price.Text))
                                    {
                                        // The price moves from the old unit to the new one: new
                                        // price = old price × new rate ÷ old rate, rounded to 2
                                        // decimals with halves away from zero. Price 10 at old
                                        // rate 12 and new rate 1 gives 10 × 1 ÷ 12 = 0.8333, shown
                                        // as 0.83. Price 2.5 going from rate 1 to rate 12 gives
                                        // 30.
                                        Ctrl_D_Price.ShowText = Math.Round(Convert.ToDouble(ctrl_Price.Text) * Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]) / _FUnitRate, 2, MidpointRounding.AwayFromZero).ToString();
                                    }
                                    else
                                    {
                                        Ctrl_D_Price.ShowText = "0";
                                    }

                                    // ReturnID is kept equal to the shown price, so the value read
                                    // back from the control matches what the user sees.
                                    Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                                    if (ctrl_Price.Text != Ctrl_D_Price.ShowText)
                                    { ctrl_Price.Text = Ctrl_D_Price.ShowText; }

                                    // Reloading the price choices has its own catch, so a failed
                                    // lookup does not stop the barcode step or the second judge
                                    // call.
                                    try
                                    {
                                        // The counterparty passed to PriceFollow is the client
                                        // control when present, otherwise the supplier control,
                                        // otherwise null.
                                        CtrlMessage Ctrl_MainSupClie = null;
                                        if (Ctrl_Bill_Client != null) { Ctrl_MainSupClie = Ctrl_Bill_Client; }
                                        else if (Ctrl_Bill_Supplier != null) { Ctrl_MainSupClie = Ctrl_Bill_Supplier; }

                                        // The stock passed on is the detail-row stock when that
                                        // control exists, else the bill-level stock, else null.
                                        CtrlMessage CtrlStock = null;
                                        if (Ctrl_D_Stock != null) { CtrlStock = Ctrl_D_Stock; }
                                        else if (Ctrl_Bill_Stock != null) { CtrlStock = Ctrl_Bill_Stock; }

                                        // Batch and VIP card default to empty strings when their
                                        // controls are absent. The batch passes its display text
                                        // and the card passes its ID.
                                        string ctrl_D_BatchNo = "";
                                        if (Ctrl_D_BatchNo != null)
                                        { ctrl_D_BatchNo = Ctrl_D_BatchNo.ShowText; }

                                        string ctrl_Nill_VIPCard = "";
                                        if (Ctrl_Bill_VIPCard != null)
                                        { ctrl_Nill_VIPCard = Ctrl_Bill_VIPCard.ReturnID; }

                                        // PriceFollow returns the table of price choices for the
                                        // current goods (from SelectRow) under the newly picked
                                        // unit's ID, name and rate. If SelectRow is null, reading
                                        // the goods ID throws and this catch skips the reload,
                                        // leaving the old price table in place.
                                        Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName,
                                            M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID,
                                            Ctrl_MainSupClie, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                            selectedCtrl.Ctrl_SelectDataRow[URate_UnitID].ToString(),
                                            selectedCtrl.Ctrl_SelectDataRow[URate_UnitName].ToString(),
                                            Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]),
                                            CtrlStock,
                                            false,
                                            ctrl_D_BatchNo,
                                            ctrl_Nill_VIPCard,
                                            M_CtrlList,
                                            D_CtrlList);

                                        // Items start as a one-element array holding an empty
                                        // string, so the list is never zero-length. When the table
                                        // has rows, the array is replaced by one sized to the row
                                        // count, so 3 rows give 3 items.
                                        Ctrl_D_Price.ComBox_Items = new string[1];
                                        Ctrl_D_Price.ComBox_Items[0] = "";
                                        if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                        }
                                        // Each caption comes from Price_ShowColumn1 in table
                                        // order, so item i matches row i. This keeps a later
                                        // pick's Position valid as a row index.
                                        for (int i = 0; i < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            Ctrl_D_Price.ComBox_Items[i] = Ctrl_D_Price.ComBoxDataTable.Rows[i]["Price_ShowColumn1"].ToString();
                                        }
                                    }
                                    catch { }
                                }



                                #region  条形码

                                // Barcode step: when the unit data table has a Bar_Code column,
                                // the picked unit's barcode goes into Ctrl_D_BarCode and the
                                // barcode EditText. A null reference here, or a missing cell, is
                                // swallowed and the step skipped.
                                try
                                {
                                    if (selectedCtrl.ComBoxDataTable.Columns.Contains("Bar_Code"))
                                    {
                                        Ctrl_D_BarCode.ShowText = selectedCtrl.Ctrl_SelectDataRow["Bar_Code"].ToString();
                                        if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                        { EText_Barcode.Text = Ctrl_D_BarCode.ShowText; }
                                    }
                                }
                                catch { }


                                #endregion


                                // The second judge call comes after price and barcode were
                                // refreshed and still receives the old _FUnitRate.
                                User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID,
                                       ref M_CtrlList,
                                       ref D_CtrlList,
                                       ref selectedCtrl,
                                       _FUnitRate);


                            }
                            catch
                            {
                            }
                            // _FUnitRate now takes the new unit's rate, so the next unit pick
                            // rescales from this unit. It runs outside the block above, so it
                            // happens even when that block failed. If the rate cell cannot be
                            // converted, the previous rate is kept.
                            try
                            {
                                _FUnitRate = Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]);
                            }
                            catch { }


                        }

                        // Price pick: its zero rule triggers only on the exact text "0". Text such
                        // as "0.00" or "0.0" does not match and leaves tax and discount as they
                        // are.
                        if (selectedCtrl.ColumnType == "Price")
                        {
                            try
                            {
                                if (((EditText)selectedCtrl.CtrlName).Text == "0")//价格为0
                                {
                                    //价格为0
                                    if (Ctrl_D_Price != null)
                                    {
                                        EditText ctrl_Price = (EditText)Ctrl_D_Price.CtrlName;

                                        // Price, tax and discount are forced to "0" for both
                                        // display and ID, one control at a time, and any control
                                        // that is absent is skipped. Each EditText is written only
                                        // when it differs.
                                        Ctrl_D_Price.ShowText = "0";
                                        Ctrl_D_Price.ReturnID = "0";
                                        if (ctrl_Price.Text != Ctrl_D_Price.ShowText)
                                        { ctrl_Price.Text = Ctrl_D_Price.ShowText; }
                                    }

                                    //税额为0
                                    if (Ctrl_D_Tax != null)
                                    {
                                        EditText ctrl_Tax = (EditText)Ctrl_D_Tax.CtrlName;

                                        Ctrl_D_Tax.ShowText = "0";
                                        Ctrl_D_Tax.ReturnID = "0";
                                        if (ctrl_Tax.Text != Ctrl_D_Tax.ShowText)
                                        { ctrl_Tax.Text = Ctrl_D_Tax.ShowText; }
                                    }

                                    //折扣
                                    if (Ctrl_D_Discount != null)
                                    {
                                        EditText ctrl_Discount = (EditText)Ctrl_D_Discount.CtrlName;

                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (ctrl_Discount.Text != Ctrl_D_Discount.ShowText)
                                        { ctrl_Discount.Text = Ctrl_D_Discount.ShowText; }
                                    }

                                    if (IsGifi_Discount_Zore && Ctrl_D_Discount != null)
                                    {
                                        EditText ctrl_Discount = (EditText)Ctrl_D_Discount.CtrlName;

                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (ctrl_Discount.Text != Ctrl_D_Discount.ShowText)
                                        { ctrl_Discount.Text = Ctrl_D_Discount.ShowText; }
                                    }
                                }
                            }
                            catch { }
                        }

                        //获取库存
                        if (selectedCtrl.ColumnType == "Stock")
                        {
                            // Stock pick: the position ID, batch text and warehouse ID are
                            // gathered, and each defaults to an empty string when its control is
                            // missing.
                            string ctrl_D_Stock_Position = "";
                            if (Ctrl_D_Stock_Position != null)
                            {
                                ctrl_D_Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                            }

                            string ctrl_D_BatchNo = "";
                            if (Ctrl_D_BatchNo != null)
                            {
                                ctrl_D_BatchNo = Ctrl_D_BatchNo.ShowText;
                            }

                            // Warehouse precedence: the bill-level stock ID is taken first and
                            // then overridden by the detail stock when that stock has a non-empty
                            // ReturnID, so a row-level choice wins over the bill default.
                            string ctrl_Nill_Stock = "";
                            if (Ctrl_Bill_Stock != null)
                            {
                                ctrl_Nill_Stock = Ctrl_Bill_Stock.ReturnID;
                            }
                            if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                            {
                                ctrl_Nill_Stock = Ctrl_D_Stock.ReturnID;
                            }


                            // Both the stock-number field and a current goods row are required.
                            // SelectStockNum returns the quantity text for that goods, batch,
                            // warehouse and position, and the result is shown in the stock-number
                            // field.
                            if (Ctrl_D_StockNumber != null && SelectRow != null)
                            {
                                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(
                                   this,
                                   BillName,
                                   SelectRow,
                                   SelectRow[D_GoodsID_ColumnName].ToString(),
                                   ctrl_D_BatchNo,
                                   ctrl_Nill_Stock,
                                   ctrl_D_Stock_Position, 1);
                                EditText ctrl_4Stock = (EditText)Ctrl_D_StockNumber.CtrlName;
                                if (ctrl_4Stock.Text != Ctrl_D_StockNumber.ShowText)
                                { ctrl_4Stock.Text = Ctrl_D_StockNumber.ShowText; }
                            }
                        }

                        //获取批号随之相关信息
                        if (selectedCtrl.ColumnType == "Stock" || selectedCtrl.ColumnType == "StockPos")
                        {
                            // Stock or position pick: the handler's Bill_StockChange_Last runs
                            // first, with selectedCtrl by ref, before any batch data is rebuilt.
                            if (billCheckHandler != null)
                            {
                                billCheckHandler.Bill_StockChange_Last(ref selectedCtrl);
                            }

                            // Holds the batch text used for the final stock-number query. It stays
                            // empty when Ctrl_D_BatchNo is absent.
                            string ctrl_D_BatchNo_ = "";
                            if (SelectRow != null)
                            {
                                // Index of the batch row that matches the current batch text. A
                                // value of -1 means no match, and that also clears the product and
                                // valid dates further down.
                                int BatchListNum = -1;
                                string ctrl_D_Stock_Position = "";
                                if (Ctrl_D_Stock_Position != null)
                                {
                                    ctrl_D_Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                                }
                                if (Ctrl_D_BatchNo != null)
                                {
                                    // IsBatchonType decides whether the current goods is
                                    // batch-managed, and only then is the batch list reloaded. The
                                    // batch control is passed by ref, so the call can change or
                                    // replace it.
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                                    {

                                        string ctrl_D_Stock = "";
                                        // The picked control's ReturnID is passed as the stock
                                        // argument of BatchNoFollow, together with the position ID
                                        // and the detail table D_DataTable.
                                        ctrl_D_Stock = selectedCtrl.ReturnID;

                                        Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                            ctrl_D_Stock, ctrl_D_Stock_Position, D_DataTable);

                                        // With zero rows the items array stays one element long
                                        // with a null entry. The price list above uses an empty
                                        // string instead.
                                        Ctrl_D_BatchNo.ComBox_Items = new string[1];
                                        if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                        }


                                        // The current batch text, trimmed, is compared with
                                        // BatchStock_ColumnName4 of each row, also trimmed. When
                                        // several rows match, the last one wins. Blank batch text
                                        // is never compared, so BatchListNum stays -1.
                                        string Batch_No = Ctrl_D_BatchNo.ShowText.Trim();

                                        // Captions come from Price_ShowColumn1, so item i lines up
                                        // with row i of the reloaded table.
                                        for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["Price_ShowColumn1"].ToString();
                                            if (!String.IsNullOrWhiteSpace(Batch_No)) //选择下拉
                                            {
                                                //查询批号列表是否存在为批号
                                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["BatchStock_ColumnName4"].ToString().Trim() == Batch_No)
                                                {
                                                    BatchListNum = i;
                                                }
                                            }
                                        }
                                        // A read-only batch field can only be filled from the
                                        // list. When its batch is not in the new list, the field
                                        // is cleared. When it is found, only ComBoxItem_Index
                                        // moves to the matching row. An editable batch field keeps
                                        // its text either way.
                                        if (Ctrl_D_BatchNo.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo.ShowText = "";
                                                Ctrl_D_BatchNo.ReturnID = "";

                                                EditText ctrl_D_BatchNo = (EditText)Ctrl_D_BatchNo.CtrlName;
                                                if (ctrl_D_BatchNo.Text != Ctrl_D_BatchNo.ShowText)
                                                { ctrl_D_BatchNo.Text = Ctrl_D_BatchNo.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo.ComBoxItem_Index = BatchListNum;
                                            }
                                        }


                                    }
                                }

                                // The product date follows the matched batch row through column
                                // BatchStock_ColumnName2 and is cleared when no row matched. A
                                // non-negative BatchListNum can only come from the loop above, so
                                // the table it indexes was just reloaded.
                                if (Ctrl_D_BatchNo_ProductDate != null)
                                {
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate))
                                    {
                                        if (Ctrl_D_BatchNo_ProductDate.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                                Ctrl_D_BatchNo_ProductDate.ReturnID = "";

                                                EditText ctrl_D_BatchNo_ProductDate = (EditText)Ctrl_D_BatchNo_ProductDate.CtrlName;
                                                if (ctrl_D_BatchNo_ProductDate.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                                { ctrl_D_BatchNo_ProductDate.Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchListNum]["BatchStock_ColumnName2"].ToString();
                                                Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;

                                                EditText ctrl_D_BatchNo_ProductDate = (EditText)Ctrl_D_BatchNo_ProductDate.CtrlName;
                                                if (ctrl_D_BatchNo_ProductDate.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                                { ctrl_D_BatchNo_ProductDate.Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                                            }
                                        }
                                    }
                                }

                                // The valid date follows the same rule through column
                                // BatchStock_ColumnName3. Here ReturnID is set first and ShowText
                                // is copied from it.
                                if (Ctrl_D_BatchNo_ValidDate != null)
                                {
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate))
                                    {
                                        if (Ctrl_D_BatchNo_ValidDate.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                                Ctrl_D_BatchNo_ValidDate.ReturnID = "";

                                                EditText ctrl_D_BatchNo_ValidDate = (EditText)Ctrl_D_BatchNo_ValidDate.CtrlName;
                                                if (ctrl_D_BatchNo_ValidDate.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                                { ctrl_D_BatchNo_ValidDate.Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchListNum]["BatchStock_ColumnName3"].ToString();
                                                Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;

                                                EditText ctrl_D_BatchNo_ValidDate = (EditText)Ctrl_D_BatchNo_ValidDate.CtrlName;
                                                if (ctrl_D_BatchNo_ValidDate.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                                { ctrl_D_BatchNo_ValidDate.Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                                            }
                                        }
                                    }
                                }




                                // The stock number is re-queried after the batch may have been
                                // cleared or changed. It uses the final batch text and passes the
                                // picked control's ReturnID as the warehouse.
                                if (Ctrl_D_BatchNo != null)
                                { ctrl_D_BatchNo_ = Ctrl_D_BatchNo.ShowText; }
                                if (Ctrl_D_StockNumber != null)
                                {
                                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(
                                       this,
                                       BillName,
                                       SelectRow,
                                       SelectRow[D_GoodsID_ColumnName].ToString(),
                                       ctrl_D_BatchNo_,
                                       selectedCtrl.ReturnID,
                                       ctrl_D_Stock_Position, 1);
                                    EditText Ctrl_D_StockNumber_ = (EditText)Ctrl_D_StockNumber.CtrlName;
                                    if (Ctrl_D_StockNumber_.Text != Ctrl_D_StockNumber.ShowText)
                                    { Ctrl_D_StockNumber_.Text = Ctrl_D_StockNumber.ShowText; }
                                }
                            }

                        }


                        #region 获取选中库存

                        // For these column types the quantity label is refreshed to read
                        // "current/old", for example "3/5", or "0/0" when neither row is found.
                        if (selectedCtrl.ColumnType == "Unit" ||
                            selectedCtrl.ColumnType == "Price" ||
                            selectedCtrl.ColumnType == "Tax" ||
                            selectedCtrl.ColumnType == "Discount" ||
                            selectedCtrl.ColumnType == "Stock"
                            || selectedCtrl.ColumnType == "StockPos"
                            || selectedCtrl.ColumnType == "PriceAuto")
                        {
                            try
                            {
                                if (SelectRow != null)
                                {
                                    try
                                    {
                                        if (amountTextView != null)
                                        {
                                            // FindGoodsList supplies the row whose
                                            // D_Qty_ColumnName holds the current quantity,
                                            // formatted by DecmailToString. When there is no row
                                            // the label shows 0.
                                            DataRow NeedCM_Message = FindGoodsList();

                                            if (NeedCM_Message != null)
                                            {
                                                amountTextView.Text = Global_Variables.FunctionSet.DecmailToString(NeedCM_Message[D_Qty_ColumnName].ToString());
                                            }
                                            else
                                            {
                                                amountTextView.Text = "0";
                                            }
                                        }


                                        // The old quantity from the Old_Goods_Qty column of
                                        // FindGoodsList_Old's row is appended after a slash, or 0
                                        // when that row is missing.
                                        DataRow OldData = FindGoodsList_Old();
                                        if (OldData != null)
                                        {
                                            amountTextView.Text += "/" + Global_Variables.FunctionSet.DecmailToString(OldData["Old_Goods_Qty"].ToString());
                                        }
                                        else
                                        {
                                            amountTextView.Text += "/" + "0";
                                        }


                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }

                        #endregion

                        // The check handler is told which control changed. The second argument is
                        // true when the control is found in M_CtrlList and false otherwise. All
                        // lists go by ref, so the handler can replace them.
                        if (billCheckHandler != null)
                        {
                            if (!M_CtrlList.Contains(selectedCtrl))
                            {
                                #region
                                //大总管
                                billCheckHandler.ComBox_Change(
                                this,
                                false,
                                ref selectedCtrl,
                                ref M_CtrlList,
                                ref D_CtrlList);
                                #endregion

                            }
                            else
                            {
                                #region
                                //大总管
                                billCheckHandler.ComBox_Change(
                                    this,
                                    true,
                                    ref selectedCtrl,
                                    ref M_CtrlList,
                                    ref D_CtrlList);
                                #endregion

                            }
                        }



                        // Header controls then go through M_Ctrl_SetValue with the list they came
                        // from, and the handler returns. This Contains check runs after the ref
                        // calls above, which may have replaced M_CtrlList or selectedCtrl.
                        if (M_CtrlList.Contains(selectedCtrl))
                        { M_Ctrl_SetValue(selectedCtrl, ref ctrlList); return; }
                    }
                }
                else if (Ctrl_Type < 0)//详细
                {
                    // Detail control: the index is |SelectedRowIndex| - 100, so -100 selects
                    // D_CtrlList[0] and -103 selects D_CtrlList[3].
                    detailIndex = Math.Abs(Ctrl_Type) - 100;
                    selectedCtrl = D_CtrlList[detailIndex];
                    ctrlList = D_CtrlList;
                    // Same out-of-range rule as the header branch: a Position with no backing row
                    // clears the selection.
                    if (e.Position >= selectedCtrl.ComBoxDataTable.Rows.Count)
                    {
                        EditText ctrl = (EditText)selectedCtrl.CtrlName;

                        selectedCtrl.Ctrl_SelectDataRow = null;
                        selectedCtrl.ComBoxItem_Index = -1;
                        selectedCtrl.ReturnID = "";
                        selectedCtrl.ShowText = "";

                        if (ctrl.Text != selectedCtrl.ShowText)
                        { ctrl.Text = selectedCtrl.ShowText; }
                    }
                    else
                    {
                        // The four binding rules from the header branch are checked again here,
                        // against the detail control's rule row.
                        if (Global_Variables.IsDebugState)
                        {
                            try
                            {
                                string SourceTable = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString();
                                string DeBugName = selectedCtrl.Ctrl_DataRow["Tag"].ToString();
                                string Column_Name = selectedCtrl.Ctrl_DataRow["DataBind_DataField"].ToString();

                                if (String.IsNullOrWhiteSpace(SourceTable))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】绑定来源表为空，规则列名【" + Column_Name + "】,参数值【" + SourceTable + "】");

                                }

                                if (SourceTable.Split(',').Length != 2)
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】设置不对,规则列名【" + Column_Name + "】,参数值【" + SourceTable + "】,应为【A，B】");
                                }

                                if (!selectedCtrl.ComBoxDataTable.Columns.Contains(SourceTable.Split(',')[0].ToString()))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】列不存在,规则列名【" + Column_Name + "】,列名【" + SourceTable.Split(',')[0].ToString() + "】");
                                }
                                if (!selectedCtrl.ComBoxDataTable.Columns.Contains(SourceTable.Split(',')[1].ToString()))
                                {
                                    throw new Exception("规则表【" + DeBugName + "】【绑定来源表】列不存在,规则列名【" + Column_Name + "】,列名【" + SourceTable.Split(',')[1].ToString() + "】");
                                }
                            }
                            catch (Exception Ero)
                            {
                                // The error is reported with the same debug caption, then rethrown
                                // so the outer catch ends the handler before the control changes.
                                Global_Variables.FunctionSet.MessgeError(this, Ero, Ero.Message, "调试错误", BillName + " 调试规则错误", true);
                                throw new Exception(Ero.Message, Ero);
                            }
                        }


                        string ReturnID = "";
                        string ShowText = "";
                        // Display and ID columns come from the binding as in the header branch:
                        // part 1 is the ID column and part 0 the display column.
                        ReturnID = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString().Split(',')[1].ToString();
                        ShowText = selectedCtrl.Ctrl_DataRow["DataBind_Data"].ToString().Split(',')[0].ToString();

                        EditText ctrl = (EditText)selectedCtrl.CtrlName;

                        // The row is stored before ReturnID and ShowText because both are read
                        // from it, and the unit steps below read more columns from it.
                        selectedCtrl.Ctrl_SelectDataRow = selectedCtrl.ComBoxDataTable.Rows[e.Position];
                        selectedCtrl.ComBoxItem_Index = e.Position;
                        selectedCtrl.ReturnID = selectedCtrl.Ctrl_SelectDataRow[ReturnID].ToString();
                        selectedCtrl.ShowText = selectedCtrl.Ctrl_SelectDataRow[ShowText].ToString();

                        if (ctrl.Text != selectedCtrl.ShowText)
                        { ctrl.Text = selectedCtrl.ShowText; }

                        // Unit pick on a detail row, in the same order as the header branch: judge
                        // with the old rate, show the new rate, rescale the price, reload price
                        // choices and barcode, judge again, then store the new rate.
                        if (selectedCtrl.ColumnType == "Unit") //单位变动 
                        {
                            #region
                            try
                            {
                                User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID,
                                ref M_CtrlList,
                                ref D_CtrlList,
                                ref selectedCtrl,
                                _FUnitRate);

                                if (Ctrl_D_UnitRate != null)
                                {
                                    EditText ctrl_D_UnitRate = (EditText)Ctrl_D_UnitRate.CtrlName;

                                    Ctrl_D_UnitRate.ShowText = selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                    Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                                    if (ctrl_D_UnitRate.Text != Ctrl_D_UnitRate.ShowText)
                                    { ctrl_D_UnitRate.Text = Ctrl_D_UnitRate.ShowText; }
                                }

                                if (Ctrl_D_Price != null)
                                {
                                    EditText ctrl_D_Price = (EditText)Ctrl_D_Price.CtrlName;

                                    if (!String.IsNullOrWhiteSpace(ctrl_D_Price.Text))
                                    {
                                        // Same formula as the header branch. Price 36 at old rate
                                        // 12 and new rate 6 gives 36 × 6 ÷ 12 = 18. Price 5 at old
                                        // rate 3 and new rate 1 gives 1.6667, shown as 1.67.
                                        Ctrl_D_Price.ShowText = Math.Round(Convert.ToDouble(ctrl_D_Price.Text) * Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]) / _FUnitRate, 2, MidpointRounding.AwayFromZero).ToString();
                                    }
                                    else
                                    {
                                        Ctrl_D_Price.ShowText = "0";
                                    }

                                    Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                                    if (ctrl_D_Price.Text != Ctrl_D_Price.ShowText)
                                    { ctrl_D_Price.Text = Ctrl_D_Price.ShowText; }


                                    try
                                    {

                                        CtrlMessage Ctrl_MainSupClie = null;
                                        if (Ctrl_Bill_Client != null) { Ctrl_MainSupClie = Ctrl_Bill_Client; }
                                        else if (Ctrl_Bill_Supplier != null) { Ctrl_MainSupClie = Ctrl_Bill_Supplier; }
                                        CtrlMessage CtrlStock = null;
                                        if (Ctrl_D_Stock != null) { CtrlStock = Ctrl_D_Stock; }
                                        else if (Ctrl_Bill_Stock != null) { CtrlStock = Ctrl_Bill_Stock; }

                                        string ctrl_D_BatchNo = "";
                                        if (Ctrl_D_BatchNo != null)
                                        { ctrl_D_BatchNo = Ctrl_D_BatchNo.ShowText; }

                                        string ctrl_Nill_VIPCard = "";
                                        if (Ctrl_Bill_VIPCard != null)
                                        { ctrl_Nill_VIPCard = Ctrl_Bill_VIPCard.ReturnID; }


                                        // Price choices are rebuilt for the current goods under
                                        // the new unit, with client before supplier and detail
                                        // stock before bill stock. A null SelectRow throws here
                                        // and the catch keeps the old table.
                                        Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(
                                            this,
                                            BillName,
                                            M_TableName,
                                            M_TableName_CE,
                                            D_TableName,
                                            D_TableName_CE,
                                            Bill_TypeID,
                                            Ctrl_MainSupClie,
                                            SelectRow,
                                            SelectRow[D_GoodsID_ColumnName].ToString(),
                                            selectedCtrl.Ctrl_SelectDataRow[URate_UnitID].ToString(),
                                            selectedCtrl.Ctrl_SelectDataRow[URate_UnitName].ToString(),
                                            Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]),
                                            CtrlStock,
                                            false,
                                            ctrl_D_BatchNo,
                                            ctrl_Nill_VIPCard,
                                            M_CtrlList,
                                            D_CtrlList);

                                        // A one-element array holding an empty string is the
                                        // fallback, and it is replaced when the table has rows.
                                        Ctrl_D_Price.ComBox_Items = new string[1];
                                        Ctrl_D_Price.ComBox_Items[0] = "";
                                        if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                        }

                                        for (int i = 0; i < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            Ctrl_D_Price.ComBox_Items[i] = Ctrl_D_Price.ComBoxDataTable.Rows[i]["Price_ShowColumn1"].ToString();
                                        }
                                    }
                                    catch { }

                                }


                                #region  条形码

                                try
                                {
                                    if (selectedCtrl.ComBoxDataTable.Columns.Contains("Bar_Code"))
                                    {
                                        Ctrl_D_BarCode.ShowText = selectedCtrl.Ctrl_SelectDataRow["Bar_Code"].ToString();
                                        if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                        { EText_Barcode.Text = Ctrl_D_BarCode.ShowText; }
                                    }
                                }
                                catch { }


                                #endregion



                                // The second judge call still receives the old rate, because
                                // _FUnitRate changes only after this block.
                                User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID,
                                        ref M_CtrlList,
                                        ref D_CtrlList,
                                        ref selectedCtrl,
                                        _FUnitRate);




                            }
                            catch
                            {
                            }
                            try
                            {
                                // The new rate is stored even when the block above failed, and an
                                // unconvertible rate cell leaves the old value in place.
                                _FUnitRate = Convert.ToDouble(selectedCtrl.Ctrl_SelectDataRow[URate_ColumnName]);
                            }
                            catch { }
                            #endregion



                        }
                        // Only the exact text "0" triggers the zeroing of price, tax and discount
                        // for the detail row.
                        if (selectedCtrl.ColumnType == "Price")
                        {
                            try
                            {
                                if (((EditText)selectedCtrl.CtrlName).Text == "0") //价格为0
                                {
                                    if (Ctrl_D_Price != null)
                                    {
                                        EditText ctrl_Price = (EditText)Ctrl_D_Price.CtrlName;

                                        Ctrl_D_Price.ShowText = "0";
                                        Ctrl_D_Price.ReturnID = "0";
                                        if (ctrl_Price.Text != Ctrl_D_Price.ShowText)
                                        { ctrl_Price.Text = Ctrl_D_Price.ShowText; }
                                    }

                                    if (Ctrl_D_Tax != null)
                                    {
                                        EditText ctrl_Tax = (EditText)Ctrl_D_Tax.CtrlName;

                                        Ctrl_D_Tax.ShowText = "0";
                                        Ctrl_D_Tax.ReturnID = "0";
                                        if (ctrl_Tax.Text != Ctrl_D_Tax.ShowText)
                                        { ctrl_Tax.Text = Ctrl_D_Tax.ShowText; }
                                    }

                                    if (Ctrl_D_Discount != null)
                                    {
                                        EditText ctrl_Discount = (EditText)Ctrl_D_Discount.CtrlName;

                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (ctrl_Discount.Text != Ctrl_D_Discount.ShowText)
                                        { ctrl_Discount.Text = Ctrl_D_Discount.ShowText; }
                                    }

                                    if (IsGifi_Discount_Zore && Ctrl_D_Discount != null)
                                    {
                                        EditText ctrl_Discount = (EditText)Ctrl_D_Discount.CtrlName;

                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (ctrl_Discount.Text != Ctrl_D_Discount.ShowText)
                                        { ctrl_Discount.Text = Ctrl_D_Discount.ShowText; }
                                    }
                                }

                            }
                            catch { }
                        }

                        //获取库存
                        if (selectedCtrl.ColumnType == "Stock")
                        {
                            // The position ID and batch text default to empty when their controls
                            // are absent.
                            string ctrl_D_Stock_Position = "";
                            if (Ctrl_D_Stock_Position != null)
                            {
                                ctrl_D_Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                            }

                            string ctrl_D_BatchNo = "";
                            if (Ctrl_D_BatchNo != null)
                            {
                                ctrl_D_BatchNo = Ctrl_D_BatchNo.ShowText;
                            }

                            string ctrl_Nill_Stock = "";
                            if (Ctrl_Bill_Stock != null)
                            {
                                ctrl_Nill_Stock = Ctrl_Bill_Stock.ReturnID;
                            }
                            // A non-empty detail stock ID overrides the bill-level stock ID.
                            if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "")
                            {
                                ctrl_Nill_Stock = Ctrl_D_Stock.ReturnID;
                            }

                            // The stock quantity is refreshed only when both the stock-number
                            // field and a goods row exist.
                            if (Ctrl_D_StockNumber != null && SelectRow != null)
                            {
                                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(
                                   this,
                                   BillName,
                                   SelectRow,
                                   SelectRow[D_GoodsID_ColumnName].ToString(),
                                   ctrl_D_BatchNo,
                                   ctrl_Nill_Stock,
                                   ctrl_D_Stock_Position, 1);
                                EditText ctrl_4Stock = (EditText)Ctrl_D_StockNumber.CtrlName;
                                if (ctrl_4Stock.Text != Ctrl_D_StockNumber.ShowText)
                                { ctrl_4Stock.Text = Ctrl_D_StockNumber.ShowText; }
                            }
                        }

                        //获取批号随之相关信息
                        if (selectedCtrl.ColumnType == "Stock" || selectedCtrl.ColumnType == "StockPos")
                        {
                            // The handler's Bill_StockChange_Last runs before the batch data is
                            // rebuilt.
                            if (billCheckHandler != null)
                            {
                                billCheckHandler.Bill_StockChange_Last(ref selectedCtrl);
                            }

                            string ctrl_D_BatchNo_ = "";
                            if (SelectRow != null)
                            {
                                int BatchListNum = -1;
                                string ctrl_D_Stock_Position = "";
                                if (Ctrl_D_Stock_Position != null)
                                {
                                    ctrl_D_Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                                }
                                if (Ctrl_D_BatchNo != null)
                                {
                                    // The batch list is reloaded only for batch-managed goods,
                                    // with the picked control's ReturnID used as the stock
                                    // argument.
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                                    {
                                        string ctrl_D_Stock = "";
                                        ctrl_D_Stock = selectedCtrl.ReturnID;

                                        Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                            ctrl_D_Stock, ctrl_D_Stock_Position, D_DataTable);


                                        Ctrl_D_BatchNo.ComBox_Items = new string[1];
                                        if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                        }

                                        string Batch_No = Ctrl_D_BatchNo.ShowText.Trim();

                                        // Captions are filled in row order. The last row whose
                                        // trimmed BatchStock_ColumnName4 equals the trimmed batch
                                        // text sets BatchListNum.
                                        for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                        {
                                            Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["Price_ShowColumn1"].ToString();
                                            if (!String.IsNullOrWhiteSpace(Batch_No)) //选择下拉
                                            {
                                                //查询批号列表是否存在为批号
                                                if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["BatchStock_ColumnName4"].ToString().Trim() == Batch_No)
                                                {
                                                    BatchListNum = i;
                                                }
                                            }
                                        }
                                        // A read-only batch field is cleared when its batch is not
                                        // in the new list. Otherwise its ComBoxItem_Index is moved
                                        // to the match.
                                        if (Ctrl_D_BatchNo.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo.ShowText = "";
                                                Ctrl_D_BatchNo.ReturnID = "";

                                                EditText ctrl_D_BatchNo = (EditText)Ctrl_D_BatchNo.CtrlName;
                                                if (ctrl_D_BatchNo.Text != Ctrl_D_BatchNo.ShowText)
                                                { ctrl_D_BatchNo.Text = Ctrl_D_BatchNo.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo.ComBoxItem_Index = BatchListNum;
                                            }
                                        }



                                    }
                                }

                                // The product date comes from BatchStock_ColumnName2 of the
                                // matched row and is cleared when BatchListNum is -1.
                                if (Ctrl_D_BatchNo_ProductDate != null)
                                {
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate))
                                    {
                                        if (Ctrl_D_BatchNo_ProductDate.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                                Ctrl_D_BatchNo_ProductDate.ReturnID = "";

                                                EditText ctrl_D_BatchNo_ProductDate = (EditText)Ctrl_D_BatchNo_ProductDate.CtrlName;
                                                if (ctrl_D_BatchNo_ProductDate.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                                { ctrl_D_BatchNo_ProductDate.Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchListNum]["BatchStock_ColumnName2"].ToString();
                                                Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;

                                                EditText ctrl_D_BatchNo_ProductDate = (EditText)Ctrl_D_BatchNo_ProductDate.CtrlName;
                                                if (ctrl_D_BatchNo_ProductDate.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                                { ctrl_D_BatchNo_ProductDate.Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                                            }
                                        }
                                    }
                                }

                                // The valid date comes from BatchStock_ColumnName3 of the matched
                                // row and is cleared when BatchListNum is -1.
                                if (Ctrl_D_BatchNo_ValidDate != null)
                                {
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate))
                                    {
                                        if (Ctrl_D_BatchNo_ValidDate.IsReadOnly) //选择下拉
                                        {
                                            if (BatchListNum == -1)
                                            {
                                                Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                                Ctrl_D_BatchNo_ValidDate.ReturnID = "";

                                                EditText ctrl_D_BatchNo_ValidDate = (EditText)Ctrl_D_BatchNo_ValidDate.CtrlName;
                                                if (ctrl_D_BatchNo_ValidDate.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                                { ctrl_D_BatchNo_ValidDate.Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                                            }
                                            else
                                            {
                                                Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[BatchListNum]["BatchStock_ColumnName3"].ToString();
                                                Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;

                                                EditText ctrl_D_BatchNo_ValidDate = (EditText)Ctrl_D_BatchNo_ValidDate.CtrlName;
                                                if (ctrl_D_BatchNo_ValidDate.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                                { ctrl_D_BatchNo_ValidDate.Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                                            }
                                        }
                                    }
                                }


                                if (Ctrl_D_BatchNo != null)
                                { ctrl_D_BatchNo_ = Ctrl_D_BatchNo.ShowText; }
                                // The final stock query uses the settled batch text and the picked
                                // control's ReturnID as the warehouse.
                                if (Ctrl_D_StockNumber != null)
                                {
                                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(
                                       this,
                                       BillName,
                                       SelectRow,
                                       SelectRow[D_GoodsID_ColumnName].ToString(),
                                       ctrl_D_BatchNo_,
                                       selectedCtrl.ReturnID,
                                       ctrl_D_Stock_Position, 1);
                                    EditText Ctrl_D_StockNumber_ = (EditText)Ctrl_D_StockNumber.CtrlName;
                                    if (Ctrl_D_StockNumber_.Text != Ctrl_D_StockNumber.ShowText)
                                    { Ctrl_D_StockNumber_.Text = Ctrl_D_StockNumber.ShowText; }
                                }
                            }



                        }


                        #region 获取选中库存



                        // The same column types as the header branch refresh the "current/old"
                        // quantity label.
                        if (selectedCtrl.ColumnType == "Unit" ||
                            selectedCtrl.ColumnType == "Price" ||
                            selectedCtrl.ColumnType == "Tax" ||
                            selectedCtrl.ColumnType == "Discount" ||
                            selectedCtrl.ColumnType == "Stock" ||
                            selectedCtrl.ColumnType == "StockPos" ||
                            selectedCtrl.ColumnType == "PriceAuto")
                        {
                            try
                            {
                                if (SelectRow != null)
                                {
                                    try
                                    {
                                        if (amountTextView != null)
                                        {
                                            // The current quantity comes from FindGoodsList's row,
                                            // or "0" when none is found.
                                            DataRow NeedCM_Message = FindGoodsList();


                                            if (NeedCM_Message != null)
                                            {
                                                amountTextView.Text = Global_Variables.FunctionSet.DecmailToString(NeedCM_Message[D_Qty_ColumnName].ToString());
                                            }
                                            else
                                            {
                                                amountTextView.Text = "0";
                                            }
                                        }

                                        // The old quantity comes from FindGoodsList_Old, or "0",
                                        // and is appended after a slash.
                                        DataRow OldData = FindGoodsList_Old();
                                        if (OldData != null)
                                        {
                                            amountTextView.Text += "/" + Global_Variables.FunctionSet.DecmailToString(OldData["Old_Goods_Qty"].ToString());
                                        }
                                        else
                                        {
                                            amountTextView.Text += "/" + "0";
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }

                        #endregion




                        // The check handler's flag is true only when the detail control is also
                        // found in M_CtrlList.
                        if (billCheckHandler != null)
                        {
                            if (!M_CtrlList.Contains(selectedCtrl))
                            {
                                #region
                                //大总管
                                billCheckHandler.ComBox_Change(
                                this,
                                false,
                                ref selectedCtrl,
                                ref M_CtrlList,
                                ref D_CtrlList);
                                #endregion

                            }
                            else
                            {
                                #region
                                //大总管
                                billCheckHandler.ComBox_Change(
                                    this,
                                    true,
                                    ref selectedCtrl,
                                    ref M_CtrlList,
                                    ref D_CtrlList);
                                #endregion

                            }
                        }


                        // In this branch ctrlList holds D_CtrlList, but M_Ctrl_SetValue is reached
                        // only when the control is also in M_CtrlList. Otherwise the handler falls
                        // through to its end.
                        if (M_CtrlList.Contains(selectedCtrl))
                        { M_Ctrl_SetValue(selectedCtrl, ref ctrlList); return; }

                    }
                }
            }
            catch
            {

            }

        }


        /// <summary>
        /// NoInlining keeps this method as its own call frame. It builds an AfterShowActions bound
        /// to this activity and the given context, then posts RefreshAfterScan to run on the UI
        /// thread.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ShowOnUiThread(Context Cxt)
        {
            // Owner and context are set before posting, so the callback can reach both when it
            // runs.
            AfterShowActions actions = new AfterShowActions();
            actions.Owner = this;
            actions.context = Cxt;
            // Cxt is cast to Activity to reach RunOnUiThread. A context that is not an Activity
            // throws here, and the catch drops the refresh without any message.
            try
            {
                ((Activity)actions.context).RunOnUiThread(new Action(actions.RefreshAfterScan));
            }
            catch
            {
            }
        }



    }
}
