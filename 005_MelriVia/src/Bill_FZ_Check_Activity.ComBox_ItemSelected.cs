/*
 * Handles a pick from a drop-down list bound to a bill-entry field. It finds the active master or
 * detail control from selectedIndex, stores the chosen row's ID and display text on it, and
 * mirrors the text into its EditText. Then, based on the control's column type, it passes the
 * change on to related fields: price and unit rate after a unit change, zeroed amounts when the
 * goods field ends up empty, stock quantity after a stock or location change, batch list and batch
 * dates after a location change, and whether quantity can be edited after colour or size. State is
 * shared through the Ctrl_D_* and Ctrl_Bill_* controls, SelectRow and _FUnitRate. _FUnitRate must
 * still hold the previous unit's rate while prices are rescaled. It ends by letting checkHandler
 * react and, for master-list controls only, calling M_Ctrl_SetValue.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;

using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;


namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region routeGroup 控件触发
        /// <summary>
        /// Item-click handler for the shared drop-down. It works on whichever control selectedIndex
        /// points at, not on the sender. Every failure is swallowed by the outer catch, so a fault
        /// partway through leaves the later cascades undone.
        /// </summary>
        public void ComBox_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Without event args there is no position to read, so nothing is changed.
            if (e == null)
            {
                return;
            }
            try
            {
                // selectedIndex encodes both lists. Values of zero or more index M_CtrlList
                // directly. Negative values index D_CtrlList after abs and minus 100, so -103
                // selects D_CtrlList[3].
                int M_FocusIndex = selectedIndex;
                List<CtrlMessage> M_Ctrl_List; CtrlMessage tempCtrl;
                if (M_FocusIndex >= 0) { tempCtrl = M_CtrlList[M_FocusIndex]; M_Ctrl_List = M_CtrlList; }
                else { M_FocusIndex = Math.Abs(M_FocusIndex) - 100; tempCtrl = D_CtrlList[M_FocusIndex]; M_Ctrl_List = D_CtrlList; }

                // A position at or past the data rows, such as an extra trailing entry in the
                // list, is treated as clearing the field rather than choosing a row.
                if (e.Position >= tempCtrl.ComBoxDataTable.Rows.Count)
                {
                    EditText ctrl = (EditText)tempCtrl.CtrlName;
                    tempCtrl.Ctrl_SelectDataRow = null;
                    // The cleared state is row null, index -1, and empty ID and text. Later code
                    // tests ReturnID against "" to tell whether a value is set.
                    tempCtrl.ComBoxItem_Index = -1; tempCtrl.ReturnID = ""; tempCtrl.ShowText = "";
                    // The EditText is written only when its text differs, so an unchanged value
                    // does not rewrite the view.
                    if (ctrl.Text != tempCtrl.ShowText) { ctrl.Text = tempCtrl.ShowText; }
                }
                else
                {
                    // Only in debug state is the ColumnSet setting checked before it is used.
                    // Outside debug, a bad setting fails in the Split or the column lookup below
                    // and is swallowed.
                    if (Global_Variables.IsDebugState)
                    {
                        try
                        {
                            string ColumnSet = tempCtrl.Ctrl_DataRow[URate_ColumnSet].ToString();
                            string ColumnName = tempCtrl.Ctrl_DataRow[URate_ColumnName].ToString();
                            string ColumnDesc = tempCtrl.Ctrl_DataRow[URate_ColumnDesc].ToString();
                            // ColumnSet must be non-blank and hold exactly two comma-separated
                            // names, an ID column and a display column.
                            if (string.IsNullOrWhiteSpace(ColumnSet)) { throw new Exception(ColumnName + "设置内容为空" + Environment.NewLine + ColumnDesc + "设置内容为空" + Environment.NewLine + "请联系管理员"); }
                            // "A,B,C" or "A" gives a split length other than 2 and is rejected
                            // here.
                            if (ColumnSet.Split(',').Length != 2) { throw new Exception(ColumnName + "设置内容为空" + Environment.NewLine + ColumnDesc + "设置内容为空" + Environment.NewLine + "字段设置值错误" + Environment.NewLine + ColumnSet + Environment.NewLine + "请联系管理员"); }
                            { if (!tempCtrl.ComBoxDataTable.Columns.Contains(ColumnSet.Split(',')[0])) { throw new Exception(ColumnName + "设置内容为空" + Environment.NewLine + ColumnDesc + "设置内容为空" + Environment.NewLine + $"查询表里缺少返回列:{ColumnSet.Split(',')[0]}" + Environment.NewLine + "请联系管理员"); } }
                            { if (!tempCtrl.ComBoxDataTable.Columns.Contains(ColumnSet.Split(',')[1])) { throw new Exception(ColumnName + "设置内容为空" + Environment.NewLine + ColumnDesc + "设置内容为空" + Environment.NewLine + $"查询表里缺少返回列:{ColumnSet.Split(',')[1]}" + Environment.NewLine + "请联系管理员"); } }
                        }
                        catch (Exception ex) { Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "", $"{BillName}\n\n控制值设定错误", true); throw new Exception(ex.Message, ex); }
                    }

                    string tempColumnDesc = ""; string tempColumnName = "";
                    // The first part of ColumnSet is the ID column and the second the display
                    // column. With "UnitID,UnitName" the ID comes from UnitID and the text from
                    // UnitName.
                    tempColumnName = tempCtrl.Ctrl_DataRow[URate_ColumnSet].ToString().Split(',')[0].ToString();
                    tempColumnDesc = tempCtrl.Ctrl_DataRow[URate_ColumnSet].ToString().Split(',')[1].ToString();
                    EditText ctrlName = (EditText)tempCtrl.CtrlName;

                    // The picked DataRow is kept on the control so the type-specific steps below
                    // can read more columns, such as the unit rate or barcode, from it.
                    tempCtrl.Ctrl_SelectDataRow = tempCtrl.ComBoxDataTable.Rows[e.Position];
                    tempCtrl.ComBoxItem_Index = e.Position; tempCtrl.ReturnID = tempCtrl.Ctrl_SelectDataRow[tempColumnName].ToString(); tempCtrl.ShowText = tempCtrl.Ctrl_SelectDataRow[tempColumnDesc].ToString();
                    if (ctrlName.Text != tempCtrl.ShowText) { ctrlName.Text = tempCtrl.ShowText; }

                    // A unit change rescales price and unit rate and refreshes price options and
                    // barcode. _FUnitRate is updated last so the rescale still sees the old rate.
                    if (tempCtrl.ColumnType == InfoType_Unit)//单位
                    {
                        try
                        {
                            // This hook runs before any dependent field is touched. It receives
                            // both lists and tempCtrl by ref, so it may change them.
                            XH_Bill.User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref tempCtrl, _FUnitRate);
                            //单价转换率处理
                            if (Ctrl_D_UnitRate != null)
                            {
                                EditText d_UnitRate = (EditText)Ctrl_D_UnitRate.CtrlName;
                                // The new unit's conversion rate is read from the URate_ColumnName
                                // column of the picked unit row and shown as both text and ID.
                                Ctrl_D_UnitRate.ShowText = tempCtrl.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;
                                if (d_UnitRate.Text != Ctrl_D_UnitRate.ShowText) { d_UnitRate.Text = Ctrl_D_UnitRate.ShowText; }
                            }
                            if (Ctrl_D_Price != null)
                            {
                                EditText d_Price = (EditText)Ctrl_D_Price.CtrlName;
                                // The price is rescaled by newRate / oldRate and rounded to 2
                                // decimals, away from zero. With price 5, old rate 12 and new rate
                                // 1 the result is 5*1/12 = 0.4166…, which becomes 0.42. A blank
                                // price becomes "0".
                                if (!String.IsNullOrWhiteSpace(d_Price.Text)) { Ctrl_D_Price.ShowText = Math.Round((Convert.ToDouble(d_Price.Text) * Convert.ToDouble(tempCtrl.Ctrl_SelectDataRow[URate_ColumnName]) / _FUnitRate), 2, MidpointRounding.AwayFromZero).ToString(); }
                                else { Ctrl_D_Price.ShowText = "0"; }
                                Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;
                                if (d_Price.Text != Ctrl_D_Price.ShowText) { d_Price.Text = Ctrl_D_Price.ShowText; }

                                #region 单价联动
                                try
                                {
                                    CtrlMessage tempTtem = null;
                                    // The trading party for price lookup is the client if present,
                                    // otherwise the supplier, otherwise null.
                                    if (Ctrl_Bill_Client != null) { tempTtem = Ctrl_Bill_Client; }
                                    else if (Ctrl_Bill_Supplier != null) { tempTtem = Ctrl_Bill_Supplier; }

                                    CtrlMessage tempStock = null;
                                    // A detail-line stock control takes precedence over the
                                    // bill-level one.
                                    if (Ctrl_D_Stock != null) { tempStock = Ctrl_D_Stock; }
                                    else if (Ctrl_Bill_Stock != null) { tempStock = Ctrl_Bill_Stock; }

                                    string tempBatchNo = "";
                                    if (Ctrl_D_BatchNo != null) { tempBatchNo = Ctrl_D_BatchNo.ShowText; }

                                    string tempVIPCardID = "";
                                    if (Ctrl_Bill_VIPCard != null) { tempVIPCardID = Ctrl_Bill_VIPCard.ReturnID.ToString(); }

                                    // Fetches the candidate prices for this goods item in the new
                                    // unit, using party, stock, batch and VIP card. The result
                                    // becomes the price control's list data.
                                    Ctrl_D_Price.ComBoxDataTable = XH_Bill.User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, tempTtem, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), tempCtrl.Ctrl_SelectDataRow[URate_UnitID].ToString(), tempCtrl.Ctrl_SelectDataRow[URate_UnitName].ToString(), Convert.ToDouble(tempCtrl.Ctrl_SelectDataRow[URate_ColumnName]), tempStock, false, tempBatchNo, tempVIPCardID, M_CtrlList, D_CtrlList);
                                    // The item array always has at least one slot. An empty result
                                    // leaves a single "" entry so the list is never zero-length.
                                    Ctrl_D_Price.ComBox_Items = new string[] { "" }; if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0) { Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count]; }
                                    for (int i = 0; i < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        Ctrl_D_Price.ComBox_Items[i] = Ctrl_D_Price.ComBoxDataTable.Rows[i][URate_ColumnDesc].ToString();
                                    }
                                }
                                catch { }
                                #endregion
                            }
                            #region 条码联动
                            try
                            {
                                // The barcode is copied only when the unit query returned a
                                // BD_Unit_Bar_Code column, and both the control and EText_Barcode
                                // are updated.
                                if (tempCtrl.ComBoxDataTable.Columns.Contains("BD_Unit_Bar_Code"))
                                {
                                    Ctrl_D_BarCode.ShowText = tempCtrl.Ctrl_SelectDataRow["BD_Unit_Bar_Code"].ToString();
                                    if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText) { EText_Barcode.Text = Ctrl_D_BarCode.ShowText; }
                                }
                            }
                            catch { }
                            #endregion
                            //单位更改後其他栏处理
                            XH_Bill.User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref tempCtrl, _FUnitRate);
                        }
                        catch { }
                        // The new rate is stored outside the try above, so it is recorded even if
                        // a cascade step threw. It becomes the "old" rate for the next unit
                        // change.
                        try { _FUnitRate = Convert.ToDouble(tempCtrl.Ctrl_SelectDataRow[URate_ColumnName]); }
                        catch { }

                    }
                    // The goods field's text equals the ShowText just set, so this branch runs
                    // when the picked row has an empty display value. It zeros the price, tax and
                    // discount fields.
                    if (tempCtrl.ColumnType == InfoType_GoodsNumber)//产品编号
                    {
                        try//物料品更动，需要数量 税额等也随之更动
                        {
                            if (((EditText)tempCtrl.CtrlName).Text == "")
                            {
                                if (Ctrl_D_Price != null)
                                {
                                    EditText d_Price = (EditText)Ctrl_D_Price.CtrlName;
                                    Ctrl_D_Price.ShowText = "0"; Ctrl_D_Price.ReturnID = "0";
                                    if (d_Price.Text != Ctrl_D_Price.ShowText) { d_Price.Text = Ctrl_D_Price.ShowText; }
                                }
                                if (Ctrl_D_Tax != null)
                                {
                                    EditText d_Tax = (EditText)Ctrl_D_Tax.CtrlName;
                                    Ctrl_D_Tax.ShowText = "0"; Ctrl_D_Tax.ReturnID = "0";
                                    if (d_Tax.Text != Ctrl_D_Tax.ShowText) { d_Tax.Text = Ctrl_D_Tax.ShowText; }
                                }
                                if (Ctrl_D_Discount != null)
                                {
                                    EditText lineDiscount = (EditText)Ctrl_D_Discount.CtrlName;
                                    Ctrl_D_Discount.ShowText = "0"; Ctrl_D_Discount.ReturnID = "0";
                                    if (lineDiscount.Text != Ctrl_D_Discount.ShowText) { lineDiscount.Text = Ctrl_D_Discount.ShowText; }
                                }
                            }
                        }
                        catch { }
                    }
                    if (tempCtrl.ColumnType == InfoType_Stock)//仓库
                    {
                        // The stock-position ID and batch number narrow the quantity lookup. Empty
                        // strings are passed when those controls don't exist.
                        string tempStand_BinID = "";
                        if (Ctrl_D_Stock_Position != null) { tempStand_BinID = Ctrl_D_Stock_Position.ReturnID; }
                        string tempBatchNo = "";
                        if (Ctrl_D_BatchNo != null) { tempBatchNo = Ctrl_D_BatchNo.ShowText; }
                        string tempStockID = "";
                        if (Ctrl_Bill_Stock != null) { tempStockID = Ctrl_Bill_Stock.ReturnID; }
                        if (Ctrl_D_Stock != null)
                        {
                            // The detail-line stock overrides the bill stock only when it actually
                            // holds an ID.
                            if (Ctrl_D_Stock.ReturnID != "") { tempStockID = Ctrl_D_Stock.ReturnID; }
                        }

                        // The available quantity needs the current goods row, so nothing is
                        // queried without SelectRow.
                        if (Ctrl_D_StockNumber != null && SelectRow != null) //发货明细如果有可用量，更新库存可用量
                        {
                            Ctrl_D_StockNumber.ShowText = XH_Bill.User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), tempBatchNo, tempStockID, tempStand_BinID, 1, "", "", "", "");
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText) { ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText; }
                        }
                    }
                    // A location or shelf change reloads the batch options for that place. It then
                    // keeps or clears the current batch and its dates, and refreshes stock
                    // quantity.
                    if (tempCtrl.ColumnType == InfoType_Location || tempCtrl.ColumnType == InfoType_Stock_Shelf)//库位、货位
                    {
                        // checkHandler sees the change first and may alter tempCtrl through the
                        // ref before its ReturnID is used below.
                        if (checkHandler != null) { checkHandler.Bill_StockChange_Last(ref tempCtrl); }
                        string tempBatchNo = "";
                        if (SelectRow != null)
                        {
                            // batchIndex stays -1 unless the current batch number is found in the
                            // reloaded list. The product and valid dates below are cleared in that
                            // case, including when there is no batch control at all.
                            int batchIndex = -1;
                            string tempStand_BinID = "";
                            if (Ctrl_D_Stock_Position != null) { tempStand_BinID = Ctrl_D_Stock_Position.ReturnID; }
                            // Batch options are reloaded only for goods that IsBatchonType reports
                            // as batch-managed. It takes the control by ref.
                            if (Ctrl_D_BatchNo != null && XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                            {
                                // Here the picked location's own ReturnID is passed as the stock
                                // ID for the batch query.
                                string tempStockID = tempCtrl.ReturnID;
                                Ctrl_D_BatchNo.ComBoxDataTable = XH_Bill.User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), tempStockID, tempStand_BinID, D_DataTable, "", "", "", "", "");
                                // As with prices, the item array has one slot when the query
                                // returns no rows.
                                Ctrl_D_BatchNo.ComBox_Items = new string[1]; if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0) { Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count]; }
                                string currentBatchNo = Ctrl_D_BatchNo.ShowText.Trim();
                                for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i][URate_ColumnDesc].ToString();
                                    // Matching compares trimmed batch numbers and skips blank
                                    // current values. If duplicates exist, the last matching row
                                    // wins.
                                    if (!string.IsNullOrWhiteSpace(currentBatchNo) && Ctrl_D_BatchNo.ComBoxDataTable.Rows[i][Batch_No_ColumnName].ToString().Trim() == currentBatchNo) { batchIndex = i; }
                                }
                                // Only a read-only batch field is reconciled. An editable one
                                // keeps whatever the user typed even if it is not in the new list.
                                if (Ctrl_D_BatchNo.IsReadOnly)
                                {
                                    if (batchIndex == -1)
                                    {
                                        EditText d_BatchNo = (EditText)Ctrl_D_BatchNo.CtrlName;
                                        Ctrl_D_BatchNo.ShowText = ""; Ctrl_D_BatchNo.ReturnID = "";
                                        if (d_BatchNo.Text != Ctrl_D_BatchNo.ShowText) { d_BatchNo.Text = Ctrl_D_BatchNo.ShowText; }
                                    }
                                    else { Ctrl_D_BatchNo.ComBoxItem_Index = batchIndex; }
                                }
                            }
                            // The product date is filled from the matched batch row, or cleared if
                            // none matched. This happens only when the date control exists, the
                            // goods is batch-managed and the field is read-only.
                            if (Ctrl_D_BatchNo_ProductDate != null && XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate) && Ctrl_D_BatchNo_ProductDate.IsReadOnly)
                            {
                                EditText d_ProductDate = (EditText)Ctrl_D_BatchNo_ProductDate.CtrlName;
                                if (batchIndex == -1)
                                {
                                    Ctrl_D_BatchNo_ProductDate.ShowText = ""; Ctrl_D_BatchNo_ProductDate.ReturnID = "";
                                }
                                else
                                {
                                    Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[batchIndex][Batch_ProductDate_ColumnName].ToString();
                                    Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;
                                }
                                if (d_ProductDate.Text != Ctrl_D_BatchNo_ProductDate.ShowText) { d_ProductDate.Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                            }
                            if (Ctrl_D_BatchNo_ValidDate != null && XH_Bill.User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate) && Ctrl_D_BatchNo_ValidDate.IsReadOnly)
                            {
                                EditText d_ValidDate = (EditText)Ctrl_D_BatchNo_ValidDate.CtrlName;
                                if (batchIndex == -1)
                                {
                                    Ctrl_D_BatchNo_ValidDate.ShowText = ""; Ctrl_D_BatchNo_ValidDate.ReturnID = "";
                                }
                                else
                                {
                                    // The valid date uses the same rules as the product date,
                                    // reading Batch_ValidDate_ColumnName from the matched row.
                                    Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[batchIndex][Batch_ValidDate_ColumnName].ToString();
                                    Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                                }
                                if (d_ValidDate.Text != Ctrl_D_BatchNo_ValidDate.ShowText) { d_ValidDate.Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                            }
                            // The batch number is read after reconciliation, so a batch cleared
                            // above queries stock without a batch.
                            if (Ctrl_D_BatchNo != null) { tempBatchNo = Ctrl_D_BatchNo.ShowText; }
                            if (Ctrl_D_StockNumber != null)
                            {
                                // The stock quantity is looked up with the picked location's
                                // ReturnID as the stock ID.
                                Ctrl_D_StockNumber.ShowText = XH_Bill.User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), tempBatchNo, tempCtrl.ReturnID, tempStand_BinID, 1, "", "", "", "");
                                if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText) { ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText; }
                            }
                        }
                    }
                    // Quantity entry is unlocked only when both colour and size hold an ID.
                    // Otherwise it is locked, so a quantity can't be typed for an incomplete
                    // variant.
                    if (tempCtrl.ColumnType == InfoType_Color || tempCtrl.ColumnType == InfoType_Size)//颜色、尺码
                    {
                        try
                        {
                            if (Ctrl_D_Color.ReturnID != "" && Ctrl_D_Size.ReturnID != "")
                            {
                                EditText d_GoodsNumber = (EditText)Ctrl_D_GoodsNumber.CtrlName;
                                string dataType = Ctrl_D_GoodsNumber.Ctrl_DataRow[Col_DataType].ToString().ToUpper();
                                // The input type follows the quantity column's configured data
                                // type. Decimal, or Number with decimal subtype, allows decimals.
                                // Number with integer subtype allows whole numbers. Date gives a
                                // datetime keyboard. Comparisons are case-insensitive.
                                if (dataType == DataType_Decimal.ToUpper()) { d_GoodsNumber.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; }
                                if (dataType == DataType_Number.ToUpper() && Ctrl_D_GoodsNumber.Ctrl_DataRow[Col_NumberType].ToString().ToUpper() == NumberType_Decimal.ToUpper()) { d_GoodsNumber.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal; }
                                if (dataType == DataType_Number.ToUpper() && Ctrl_D_GoodsNumber.Ctrl_DataRow[Col_NumberType].ToString().ToUpper() == NumberType_Integer.ToUpper()) { d_GoodsNumber.InputType = InputTypes.ClassNumber; }
                                if (dataType == DataType_Date.ToUpper()) { d_GoodsNumber.InputType = InputTypes.ClassDatetime; }
                                d_GoodsNumber.SetCursorVisible(true);
                                Ctrl_D_GoodsNumber.IsReadOnly = false;
                            }
                            else
                            {
                                EditText d_GoodsNumber = (EditText)Ctrl_D_GoodsNumber.CtrlName;
                                d_GoodsNumber.SetCursorVisible(false);
                                // InputTypes.Null, a hidden cursor and IsReadOnly together stop
                                // keyboard entry. Exceptions, for example a missing colour, size
                                // or quantity control, are ignored.
                                d_GoodsNumber.InputType = InputTypes.Null;
                                Ctrl_D_GoodsNumber.IsReadOnly = true;
                            }
                        }
                        catch { }
                    }

                    // Selections that can change which goods line is matched refresh the quantity
                    // summary.
                    if (tempCtrl.ColumnType == InfoType_Unit || tempCtrl.ColumnType == InfoType_GoodsNumber || tempCtrl.ColumnType == InfoType_Location || tempCtrl.ColumnType == InfoType_Stock_Shelf || tempCtrl.ColumnType == InfoType_Specialty || tempCtrl.ColumnType == InfoType_BatchNo || tempCtrl.ColumnType == InfoType_Color)
                    {
                        try
                        {
                            if (SelectRow != null && priceTextView != null)
                            {
                                // The summary reads "current / old". For example, a current
                                // quantity of 3 and an old quantity of 5 gives "3 / 5". The
                                // current side is "0" when no row matches, and the old side is "1"
                                // when FindGoodsList_Old returns null.
                                DataRow goodsRow = FindGoodsList("");
                                if (goodsRow != null) { priceTextView.Text = Global_Variables.FunctionSet.DecmailToString(goodsRow[D_Qty_ColumnName].ToString()) ?? ""; }
                                else { priceTextView.Text = "0"; }
                                double oldQuantity = 0;
                                // FindGoodsList_Old returns the quantity through the ref argument.
                                // That value is used only when a row is returned.
                                if (FindGoodsList_Old(ref oldQuantity) != null) { priceTextView.Text = priceTextView.Text + " / " + oldQuantity.ToString(); }
                                else { priceTextView.Text = priceTextView.Text + " / 1"; }
                            }
                        }
                        catch { }
                    }

                    //控件设定—关联控制
                    if (checkHandler != null) { checkHandler.ComBox_Change(this, M_CtrlList.Contains(tempCtrl), ref tempCtrl, ref M_CtrlList, ref D_CtrlList); }
                    // The membership test runs after ComBox_Change, which receives tempCtrl by
                    // ref. Detail-list controls stop here.
                    if (!M_CtrlList.Contains(tempCtrl)) { return; }
                    // Master controls are pushed through M_Ctrl_SetValue with the list resolved at
                    // the start, which is M_CtrlList whenever this line is reached.
                    M_Ctrl_SetValue(tempCtrl, ref M_Ctrl_List);
                }
            }
            catch { }
        }
        #endregion
    }
}
