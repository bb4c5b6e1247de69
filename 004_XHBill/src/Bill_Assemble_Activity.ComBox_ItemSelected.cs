/*
 * Applies a drop-down pick on the bill-entry screen. ComBox_ItemSelected uses the signed
 * ComBox_CtrlIndex to find the picked control's CtrlMessage in the master or detail list, and
 * writes the chosen row's return value and display text into that record and its EditText.
 * Depending on the control's ColumnType, it then refreshes dependent detail controls: unit rate,
 * price, barcode, stock quantity, batch and date fields, and a stock label. After that it passes
 * the change to User_Change and, for master controls only, to M_Ctrl_SetValue. Exceptions are
 * caught and dropped at several levels, so a failed step leaves the earlier updates in place.
 * GoToCurrsors focuses an editable control and shows or hides the soft keyboard.
 */
using Android.App;
using Android.Content;
using Android.Database.Sqlite;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 下拉框选中项改变时更新相关控件的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected void ComBox_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            // Null event args carry no position, so the method returns before any control state is
            // touched.
            if (e == null) return;
            try
            {
                // The sign of this index selects the list. A value of zero or more indexes
                // M_CtrlList directly. A negative value has its sign removed and 100 subtracted to
                // index D_CtrlList, so -103 gives 103 - 100 = 3, which is D_CtrlList[3]. For a
                // detail control at index i to be found, the value must be -(100 + i).
                int CtrlIndex = ComBox_CtrlIndex;
                // S_CList keeps whichever list the control came from, so it can be passed by ref
                // to M_Ctrl_SetValue at the end.
                List<FentaRix.Struct_Class.CtrlMessage> S_CList;
                FentaRix.Struct_Class.CtrlMessage _m;
                if (CtrlIndex >= 0)
                {
                    S_CList = this.M_CtrlList;
                    _m = this.M_CtrlList[CtrlIndex];
                }
                else
                {
                    CtrlIndex = Math.Abs(CtrlIndex) - 100;
                    S_CList = this.D_CtrlList;
                    _m = this.D_CtrlList[CtrlIndex];
                }

                // A position at or past the table's row count has no data row behind it. The
                // control's selected row, index, return ID and text are all reset instead of being
                // read from the table.
                if (e.Position >= _m.ComBoxDataTable.Rows.Count)
                {
                    EditText edit = (EditText)_m.CtrlName;
                    _m.Ctrl_SelectDataRow = null;//清空
                    _m.ComBoxItem_Index = -1;
                    _m.ReturnID = "";
                    _m.ShowText = "";

                    // The EditText is assigned only when its text differs, so an unchanged value
                    // does not raise a text-change event on the view.
                    if (edit.Text != _m.ShowText)
                    {
                        edit.Text = _m.ShowText;
                    }
                }
                else
                {
                    string ST = "";
                    string SV = "";


                    // In debug state the control's configuration row is checked before it is used.
                    // Name_ID must be non-blank, must split into exactly two comma-separated
                    // parts, and both parts must be columns of ComBoxDataTable. A failure shows an
                    // error and rethrows, and the outer catch then drops it, so the selection is
                    // not applied.
                    if (FentaRix.Global_Variables.IsDebugState)
                    {
                        //调试下检测名称与编码
                        try
                        {
                            string Name_ID = _m.Ctrl_DataRow["Name_ID"].ToString();
                            string ColumnName = _m.Ctrl_DataRow["ColumnName"].ToString();
                            string TableName = _m.Ctrl_DataRow["TableName"].ToString();

                            if (string.IsNullOrWhiteSpace(Name_ID))
                                throw new Exception("DevColumn设置有误！ColumnName:" + ColumnName + System.Environment.NewLine + "TableName：" + TableName + System.Environment.NewLine + "注意：Name_ID 不能为空！");

                            // For example, "ID,Name" passes this check, while "ID" or
                            // "ID,Name,Code" fails it because the part count is not 2.
                            if (Name_ID.Split(',').Length != 2)
                                throw new Exception("DevColumn设置有误！ColumnName:" + ColumnName + System.Environment.NewLine + "TableName：" + TableName + System.Environment.NewLine + "注意：C_Column必须是两个值！"
                                 + System.Environment.NewLine + "Name_ID:" + Name_ID);

                            if (!_m.ComBoxDataTable.Columns.Contains(Name_ID.Split(',')[0].ToString()))
                                throw new Exception("DevColumn设置有误！ColumnName:" + ColumnName + System.Environment.NewLine + "TableName：" + TableName + System.Environment.NewLine + "注意：" + Name_ID.Split(',')[0].ToString() + "与Query查询结果不一致！");

                            if (!_m.ComBoxDataTable.Columns.Contains(Name_ID.Split(',')[1].ToString()))
                                throw new Exception("DevColumn设置有误！ColumnName:" + ColumnName + System.Environment.NewLine + "TableName：" + TableName + System.Environment.NewLine + "注意：" + Name_ID.Split(',')[1].ToString() + "与Query查询结果不一致！");

                        }
                        catch (Exception errd)
                        {
                            // The error dialog is titled with BillName. The exception is rethrown
                            // wrapped, so the remaining steps stop.
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, errd, errd.Message, "功能错误", BillName + "：单据管理", true);
                            throw new Exception(errd.Message, errd);
                        }
                    }

                    ST = "";
                    SV = "";
                    //用户点击下拉选项"，"号分割显示值
                    ST = _m.Ctrl_DataRow["Name_ID"].ToString().Split(',')[1].ToString();
                    SV = _m.Ctrl_DataRow["Name_ID"].ToString().Split(',')[0].ToString();
                    EditText EText = (EditText)_m.CtrlName;
                    // The whole row is stored so that later steps, such as unit rate and barcode,
                    // can read other columns from the same selection.
                    _m.Ctrl_SelectDataRow = _m.ComBoxDataTable.Rows[e.Position];//保存选择行
                    _m.ComBoxItem_Index = e.Position;//保存选择索引
                    _m.ReturnID = _m.Ctrl_SelectDataRow[SV].ToString();//保存选择行
                    _m.ShowText = _m.Ctrl_SelectDataRow[ST].ToString();//显示名称

                    //修改下拉框显示文本
                    if (EText.Text != _m.ShowText)
                    {
                        EText.Text = _m.ShowText;
                    }


                    #region User设置换算率信息
                    // Unit-rate branch. It calls Bill_UnitChange_After_Judge, copies the new rate
                    // into the rate control and rescales the price. It then reloads the price
                    // list, updates the barcode and calls Bill_UnitChange_Before_Judge. _FUnitRate
                    // must still hold the previous rate during these steps, which is why it is
                    // overwritten only after the try block.
                    if (_m.ColumnType == "URate")
                    {
                        try
                        {
                            User_ChangeClass.Bill_UnitChange_After_Judge(this, BillName, this.Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _m, this._FUnitRate);//重算单价

                            if (Ctrl_D_UnitRate != null)
                            {
                                EditText EText_Rate = (EditText)Ctrl_D_UnitRate.CtrlName;

                                // The rate column of the selected row is used as both the
                                // displayed text and the return value of the unit-rate control.
                                Ctrl_D_UnitRate.ShowText = _m.Ctrl_SelectDataRow[URate_ColumnName].ToString();
                                Ctrl_D_UnitRate.ReturnID = Ctrl_D_UnitRate.ShowText;

                                //修改下拉框显示文本
                                if (EText_Rate.Text != Ctrl_D_UnitRate.ShowText)
                                {
                                    EText_Rate.Text = Ctrl_D_UnitRate.ShowText;
                                }
                            }

                            //User跟随价格
                            if (Ctrl_D_Price != null)
                            {
                                EditText EText_Price = (EditText)Ctrl_D_Price.CtrlName;
                                if (!string.IsNullOrWhiteSpace(EText_Price.Text))
                                {
                                    // Converts the price from the old unit to the new one as price
                                    // * newRate / oldRate, rounded to 2 decimals away from zero.
                                    // Price 12 with rate 1 → 6 gives 72. Price 10 with rate 3 → 1
                                    // gives 3.333…, shown as 3.33. Non-numeric text throws, which
                                    // skips the rest of this branch, including Before_Judge.
                                    Ctrl_D_Price.ShowText = Math.Round((Convert.ToDouble(EText_Price.Text) * Convert.ToDouble(_m.Ctrl_SelectDataRow[URate_ColumnName])) / _FUnitRate, 2, MidpointRounding.AwayFromZero).ToString();

                                }
                                else
                                {
                                    // Blank price text is treated as a price of zero rather than
                                    // being converted.
                                    Ctrl_D_Price.ShowText = "0";
                                }


                                Ctrl_D_Price.ReturnID = Ctrl_D_Price.ShowText;

                                //修改下拉框显示文本
                                if (EText_Price.Text != Ctrl_D_Price.ShowText)
                                {
                                    EText_Price.Text = Ctrl_D_Price.ShowText;
                                }

                                // Rebuilds the price drop-down for the new unit. The counterparty
                                // is the client if present, else the supplier. The stock source is
                                // detail stock, then bill stock, then PD_Number. These go to
                                // PriceFollow along with batch number, VIP card ID, the goods ID
                                // from SelectRow and the new unit's ID, name and rate. A failure
                                // here is dropped, and the price already written stays.
                                try
                                {
                                    FentaRix.Struct_Class.CtrlMessage Ctol = null;

                                    if (Ctrl_Bill_Client != null) Ctol = Ctrl_Bill_Client;
                                    else if (Ctrl_Bill_Supplier != null) Ctol = Ctrl_Bill_Supplier;

                                    FentaRix.Struct_Class.CtrlMessage Ctrl_St = null;

                                    if (Ctrl_D_Stock != null)
                                    {
                                        Ctrl_St = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        Ctrl_St = Ctrl_Bill_Stock;
                                    }
                                    else if (Ctrl_Bill_PD_Number != null)
                                    {
                                        Ctrl_St = Ctrl_Bill_PD_Number;
                                    }

                                    string G_BatchNo = "";
                                    if (Ctrl_D_BatchNo != null) G_BatchNo = Ctrl_D_BatchNo.ShowText;

                                    string VID = "";
                                    if (Ctrl_Bill_VIPCard != null) VID = Ctrl_Bill_VIPCard.ReturnID;

                                    Ctrl_D_Price.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE
                                    , Bill_TypeID, Ctol, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString()
                                    , _m.Ctrl_SelectDataRow[URate_UnitID].ToString()
                                    , _m.Ctrl_SelectDataRow[URate_UnitName].ToString(), Convert.ToDouble(_m.Ctrl_SelectDataRow[URate_ColumnName]), Ctrl_St, false, G_BatchNo, VID
                                    , M_CtrlList, D_CtrlList); //刷新值

                                    // The items array always has at least one entry: a single
                                    // empty string when the table has no rows, otherwise one
                                    // ShowText per row. Three rows give exactly three items with
                                    // no blank.
                                    Ctrl_D_Price.ComBox_Items = new string[1];
                                    Ctrl_D_Price.ComBox_Items[0] = "";

                                    if (Ctrl_D_Price.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Ctrl_D_Price.ComBox_Items = new string[Ctrl_D_Price.ComBoxDataTable.Rows.Count];
                                    }

                                    for (int i = 0; i < Ctrl_D_Price.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        Ctrl_D_Price.ComBox_Items[i] = Ctrl_D_Price.ComBoxDataTable.Rows[i]["ShowText"].ToString();
                                    }
                                }
                                catch
                                {
                                }
                            }

                            //User设置了换算率条码跟随变化
                            try
                            {
                                // The barcode follows the unit only when the unit drop-down's
                                // table has a BarCode column. The text is written to the
                                // EText_Barcode field rather than looked up through
                                // Ctrl_D_BarCode.CtrlName.
                                if (_m.ComBoxDataTable.Columns.Contains("BarCode"))
                                {
                                    Ctrl_D_BarCode.ShowText = _m.Ctrl_SelectDataRow["BarCode"].ToString();

                                    //修改下拉框显示文本
                                    if (EText_Barcode.Text != Ctrl_D_BarCode.ShowText)
                                    {
                                        EText_Barcode.Text = Ctrl_D_BarCode.ShowText;
                                    }
                                }
                            }
                            catch
                            {
                            }

                            // Called after the dependent controls have been updated, still with
                            // the previous _FUnitRate.
                            User_ChangeClass.Bill_UnitChange_Before_Judge(this, BillName, this.Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _m, this._FUnitRate);
                        }
                        catch
                        {
                        }

                        try
                        {
                            // The stored rate becomes the "old rate" divisor for the next unit
                            // change. Switching 1 → 6 and then 6 → 12 divides by 6 on the second
                            // change.
                            _FUnitRate = Convert.ToDouble(_m.Ctrl_SelectDataRow[URate_ColumnName]);//记录当前换算率
                        }
                        catch
                        {
                        }
                    }
                    #endregion

                    #region User设置盘点方式跟随变化
                    // Count-type branch. The text compared here is the EditText just set from
                    // ShowText. When it equals "按包装单位盘点", price and tax are set to zero. The
                    // discount is also zeroed, but only when IsGifi_Discount_Zore is set.
                    if (_m.ColumnType == "DType")
                    {
                        try
                        {
                            if (((EditText)_m.CtrlName).Text == "按包装单位盘点")
                            {
                                //单价、税率、折扣归零
                                if (Ctrl_D_Price != null)
                                {
                                    EditText EText_Price = (EditText)Ctrl_D_Price.CtrlName;
                                    Ctrl_D_Price.ShowText = "0";
                                    Ctrl_D_Price.ReturnID = "0";
                                    //修改下拉框显示文本
                                    if (EText_Price.Text != Ctrl_D_Price.ShowText)
                                    {
                                        EText_Price.Text = Ctrl_D_Price.ShowText;
                                    }
                                }

                                if (Ctrl_D_Tax != null)
                                {
                                    EditText EText_Tax = (EditText)Ctrl_D_Tax.CtrlName;
                                    Ctrl_D_Tax.ShowText = "0";
                                    Ctrl_D_Tax.ReturnID = "0";
                                    //修改下拉框显示文本
                                    if (EText_Tax.Text != Ctrl_D_Tax.ShowText)
                                    {
                                        EText_Tax.Text = Ctrl_D_Tax.ShowText;
                                    }
                                }

                                if (IsGifi_Discount_Zore)
                                {
                                    if (Ctrl_D_Discount != null)
                                    {
                                        EditText EText_Discoun = (EditText)Ctrl_D_Discount.CtrlName;
                                        Ctrl_D_Discount.ShowText = "0";
                                        Ctrl_D_Discount.ReturnID = "0";
                                        if (EText_Discoun.Text != Ctrl_D_Discount.ShowText)
                                        {
                                            EText_Discoun.Text = Ctrl_D_Discount.ShowText;
                                        }
                                    }
                                }

                            }
                        }
                        catch
                        {
                        }
                    }
                    #endregion

                    #region User设置库存跟随变化
                    // Stock branch. It recomputes the on-hand quantity for the selected goods row
                    // from the current batch text, stock ID and stock position. Nothing is
                    // computed unless both a quantity control and a goods row exist.
                    if (_m.ColumnType == "StockID")
                    {
                        //库存数量
                        //获取仓库ID
                        string Q_BatchNo = "";
                        if (Ctrl_D_BatchNo != null)
                        {
                            Q_BatchNo = Ctrl_D_BatchNo.ShowText;
                        }

                        string Stock = "";
                        if (Ctrl_Bill_Stock != null) Stock = Ctrl_Bill_Stock.ReturnID;
                        // The bill-level stock is taken first and is replaced by the detail stock
                        // only when that has a non-empty ReturnID. Bill "A" with detail "" gives
                        // "A"; bill "A" with detail "B" gives "B".
                        if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID != "") Stock = Ctrl_D_Stock.ReturnID;


                        string strStockPositionId = "";
                        if (Ctrl_D_Stock_Position != null)
                        {
                            strStockPositionId = Ctrl_D_Stock_Position.ReturnID;
                        }

                        if (Ctrl_D_StockNumber != null && SelectRow != null)
                        {
                            Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Q_BatchNo, Stock, strStockPositionId, 1, "", "", "", "");
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                            {
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                        }
                    }
                    #endregion

                    #region User设置批次跟随变化
                    // Batch branch for the two date-style types. Bill_StockChange_Last runs first.
                    // Then, if a goods row is selected, the batch list is reloaded and the batch,
                    // production date, valid date and stock quantity controls are reconciled
                    // against it.
                    if (_m.ColumnType == "b-Date" || _m.ColumnType == "b-Month")
                    {
                        if (User_Change != null)
                        {
                            User_Change.Bill_StockChange_Last(ref _m);
                        }

                        string StockBatNo = "";
                        if (SelectRow != null)
                        {
                            // SelectIndex is shared by the batch, production-date and valid-date
                            // blocks. It leaves -1 only when the batch block runs and finds the
                            // current batch. Otherwise the read-only date controls are cleared.
                            int SelectIndex = -1;
                            string strStockPositionId = "";
                            if (Ctrl_D_Stock_Position != null)
                            {
                                strStockPositionId = Ctrl_D_Stock_Position.ReturnID;
                            }

                            // These two unbraced ifs mean the block runs only when a batch control
                            // exists and IsBatchonType returns true for the goods. The control is
                            // passed by ref, so the call may modify it.
                            if (Ctrl_D_BatchNo != null)
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo))
                                {
                                    string Stock = "";
                                    Stock = _m.ReturnID;
                                    string UnitID = "";
                                    if (Ctrl_D_UnitName != null) UnitID = Ctrl_D_UnitName.ReturnID;
                                    //更新批次
                                    Ctrl_D_BatchNo.ComBoxDataTable = User_ChangeClass.BatchNoFollow(null, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Stock, strStockPositionId, D_DataTable, "", "", "", "", "");
                                    // When the list is empty, a single-element array is left with
                                    // a null entry. Otherwise the array is sized to the row count.
                                    Ctrl_D_BatchNo.ComBox_Items = new string[1];
                                    if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Ctrl_D_BatchNo.ComBox_Items = new string[Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count];
                                    }

                                    // The trimmed current batch text is matched against each row's
                                    // trimmed UseID, and the last match wins. With rows "B1" and
                                    // "B2" and text "B2", SelectIndex becomes 1.
                                    string ShowBatch = Ctrl_D_BatchNo.ShowText.Trim();
                                    for (int i = 0; i < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
                                    {
                                        Ctrl_D_BatchNo.ComBox_Items[i] = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ShowText"].ToString();
                                        //原有批次
                                        if (!string.IsNullOrWhiteSpace(ShowBatch))
                                            if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["UseID"].ToString().Trim() == ShowBatch)
                                            {
                                                SelectIndex = i;
                                            }
                                    }
                                    // Only read-only batch controls are reconciled. A batch not
                                    // found in the new list is cleared. A found batch only gets
                                    // its index updated, and its text is left as it is.
                                    if (Ctrl_D_BatchNo.IsReadOnly)
                                    {
                                        if (SelectIndex == -1)
                                        {
                                            Ctrl_D_BatchNo.ShowText = "";
                                            Ctrl_D_BatchNo.ReturnID = "";
                                            if (((EditText)Ctrl_D_BatchNo.CtrlName).Text != Ctrl_D_BatchNo.ShowText)
                                            {
                                                ((EditText)Ctrl_D_BatchNo.CtrlName).Text = Ctrl_D_BatchNo.ShowText;
                                            }
                                        }
                                        else
                                        {
                                            Ctrl_D_BatchNo.ComBoxItem_Index = SelectIndex;
                                        }
                                    }
                                }
                            //生产日期
                            if (Ctrl_D_BatchNo_ProductDate != null)
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ProductDate))
                                    if (Ctrl_D_BatchNo_ProductDate.IsReadOnly)
                                    {
                                        // A non-negative SelectIndex can come only from the batch
                                        // block above, so Rows[SelectIndex] reads the freshly
                                        // loaded batch table.
                                        if (SelectIndex == -1)
                                        {
                                            Ctrl_D_BatchNo_ProductDate.ShowText = "";
                                            Ctrl_D_BatchNo_ProductDate.ReturnID = "";
                                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                            {
                                                ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                            }
                                        }
                                        else
                                        {
                                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo.ComBoxDataTable.Rows[SelectIndex]["ProductDate"].ToString();
                                            Ctrl_D_BatchNo_ProductDate.ReturnID = Ctrl_D_BatchNo_ProductDate.ShowText;
                                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                            {
                                                ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                            }
                                        }
                                    }

                            //有效期
                            if (Ctrl_D_BatchNo_ValidDate != null)
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_BatchNo_ValidDate))
                                    if (Ctrl_D_BatchNo_ValidDate.IsReadOnly)
                                    {
                                        if (SelectIndex == -1)
                                        {
                                            Ctrl_D_BatchNo_ValidDate.ShowText = "";
                                            Ctrl_D_BatchNo_ValidDate.ReturnID = "";
                                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                            {
                                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                            }
                                        }
                                        else
                                        {
                                            // The valid date takes the same value for its return
                                            // ID and its display text, read from the matched batch
                                            // row.
                                            Ctrl_D_BatchNo_ValidDate.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[SelectIndex]["ValidDate"].ToString();
                                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                            {
                                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                            }
                                        }
                                    }

                            //库存数量
                            if (Ctrl_D_BatchNo != null)
                            {
                                // The batch text after reconciliation, possibly just cleared, is
                                // combined with this control's ReturnID as the stock ID to query
                                // the quantity.
                                StockBatNo = Ctrl_D_BatchNo.ShowText;
                            }

                            if (Ctrl_D_StockNumber != null)
                            {
                                Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), StockBatNo, _m.ReturnID, strStockPositionId, 1, "", "", "", "");
                                if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                                {
                                    ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                                }
                            }
                        }

                    }
                    #endregion

                    #region Android设置件数可编辑
                    // For these types, the stock label is refreshed from the row returned by
                    // FindGoodsList. It shows the formatted D_Qty_ColumnName value, or "无" when no
                    // row is returned. "NetStockID_Out" is handled only here.
                    if (_m.ColumnType == "URate" || _m.ColumnType == "DType" || _m.ColumnType == "b-Date" || _m.ColumnType == "b-Month" || _m.ColumnType == "NetStockID_Out")
                    {
                        try
                        {
                            if (SelectRow != null)
                            {
                                try
                                {
                                    if (Lab_StockNum != null)
                                    {

                                        DataRow ClickRow = FindGoodsList();
                                        if (ClickRow != null)
                                        {
                                            Lab_StockNum.Text = "玥色库存：" + FentaRix.Global_Variables.FunctionSet.DecmailToString(ClickRow[D_Qty_ColumnName].ToString());
                                        }
                                        else
                                        {
                                            Lab_StockNum.Text = "玥色库存：无";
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
                    #endregion

                    // The custom hook is told whether the picked control belongs to the master
                    // list (true) or the detail list (false).
                    if (User_Change != null)
                    {
                        if (!M_CtrlList.Contains(_m))
                        {
                            User_Change.ComBox_Change(this, false, ref _m, ref M_CtrlList, ref D_CtrlList);
                        }
                        else
                        {
                            User_Change.ComBox_Change(this, true, ref _m, ref M_CtrlList, ref D_CtrlList);
                        }
                    }

                    // Detail-list controls stop here, and only master controls go on to
                    // M_Ctrl_SetValue with their source list.
                    if (!M_CtrlList.Contains(_m))
                    {
                        return;
                    }

                    M_Ctrl_SetValue(_m, ref S_CList);

                }

            }
            catch
            {
            }
        }

        /// <summary>
        /// Posts an empty action to the UI thread. The context is cast to Activity, and a context
        /// of another type throws, which is caught and dropped.
        /// </summary>
        void MessageWaitShow(Context context)
        {
            try
            {
                ((Activity)context).RunOnUiThread(new Action(() =>
                {
                    //更新窗体

                }));
            }
            catch
            {
            }
        }

        /// <summary>
        /// 焦点定位到指定控件并处理软键盘
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrentCtrl"></param>
        /// <param name="IsShowPrint"></param>
        protected void GoToCurrsors(Context context, ref FentaRix.Struct_Class.CtrlMessage CurrentCtrl, bool IsShowPrint = true)
        {
            // Only controls whose EditText input type is not Null are focused. Focusable and
            // FocusableInTouchMode are set before RequestFocus because Android does not move focus
            // to a view that is not focusable in the current mode.
            if (CurrentCtrl != null)
                if (((EditText)CurrentCtrl.CtrlName).InputType != Android.Text.InputTypes.Null)
                {
                    //焦点到数量框
                    ((EditText)CurrentCtrl.CtrlName).Focusable = true;
                    ((EditText)CurrentCtrl.CtrlName).FocusableInTouchMode = true;
                    ((EditText)CurrentCtrl.CtrlName).RequestFocus();

                    //软键盘
                    InputMethodManager imm = (InputMethodManager)GetSystemService(InputMethodService);

                    // When IsShowPrint is set and the device number string contains any of the
                    // three listed substrings, the keyboard is toggled with the forced flag. In
                    // every other case it is hidden for this control's window. ToggleSoftInput
                    // flips the keyboard's current visibility rather than setting it.
                    if (IsShowPrint)
                    {
                        //PDA机判断
                        if (FentaRix.Global_Variables.CommonVariable.Android_Number_ALL.Contains("0742-002")
                            || FentaRix.Global_Variables.CommonVariable.Android_Number_ALL.Contains("4060031238") || FentaRix.Global_Variables.CommonVariable.Android_Number_ALL.Contains("9WMV10062"))
                        {
                            imm.ToggleSoftInput(Android.Views.InputMethods.ShowFlags.Forced, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                        }
                        else
                        {
                            // A hide flag of 0 requests hiding regardless of how the keyboard was
                            // shown.
                            imm.HideSoftInputFromWindow(((EditText)CurrentCtrl.CtrlName).WindowToken, 0);
                        }
                    }
                    else
                    {
                        imm.HideSoftInputFromWindow(((EditText)CurrentCtrl.CtrlName).WindowToken, 0);
                    }
                }
        }

    }
}
