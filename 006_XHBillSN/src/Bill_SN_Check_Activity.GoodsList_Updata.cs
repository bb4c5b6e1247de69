/*
 * Handles stocktake bill detail rows. One method turns configured default-value text into typed
 * cell values. Two near-identical methods add the quantity typed into the quantity control to an
 * existing detail row, then copy the price, discount and tax controls into it. They then rerun the
 * configured column formulas on a one-row copy and mirror every change into the list adapter's
 * source row. After calling the optional bill handler hooks, they post UI refreshes through small
 * context objects on the UI thread and rewrite the row's temporary SQLite backup. Both update
 * methods share the cached FormulaList.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Interop;
using Java.Lang;
using Licensing.Core;
using FentaRix;
using XH_Bill_SN;
using CommonVariable = FentaRix.Global_Variables.CommonVariable;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region 控件默认值
        /// <summary>
        /// Converts a default-value string to a cell value for the given column type, whose name is
        /// matched case-insensitively. It returns DBNull.Value, a keyword-derived date string, an
        /// Int32, a Double or a string. When no type branch matches, it returns the raw string
        /// unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // Data starts as the raw text, so any type or keyword that matches no branch below
            // returns the original string.
            object Data;
            Data = Value;
            try
            {
                // A null value becomes DBNull.Value before ColumnType is examined.
                if (Value == null)
                {
                    return DBNull.Value;
                }

                // The literal marker "DBNULL" also maps to DBNull.Value for every column type.
                if (Value == "DBNULL")
                {
                    return DBNull.Value;
                }

                #region 日期控件默认值
                // A null ColumnType throws here; the catch below reports the error and the raw
                // Value is returned.
                if (ColumnType.ToUpper() == ("Date").ToUpper())
                {
                    // The keywords contain no ASCII letters, so they must match exactly, brackets
                    // included.
                    switch (Value.ToLower())
                    {
                        case "[启始日期~今天]":
                            // The start date is formatted with a stored format string. This case
                            // and the range cases below append " ~ " and an end date in fixed
                            // yyyy-MM-dd, using invariant culture so the device locale cannot
                            // change the separators.
                            Data = CommonVariable.Bill_StartDate.ToString(ResourceStrings.ReadStoredString(6098)) + " ~ " + DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            break;
                        case "[启始日期~前1天]":
                            // This case ends the range one day before today, and the next one day
                            // after today.
                            Data = CommonVariable.Bill_StartDate.ToString(ResourceStrings.ReadStoredString(6098)) + " ~ " + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            break;
                        case "[启始日期~后1天]":
                            Data = CommonVariable.Bill_StartDate.ToString(ResourceStrings.ReadStoredString(6098)) + " ~ " + DateTime.Now.AddDays(1).ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            break;
                        // Only today's date is produced, with no range part.
                        case "[今天]":
                            Data = DateTime.Now.ToString("yyyy-MM-dd", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                            break;
                        // This keyword explicitly clears the date cell to DBNull.Value.
                        case "[无]":
                            Data = DBNull.Value;
                            break;
                        // Any other text, such as an already-formatted date, is returned unchanged
                        // as a string.
                        default:
                            break;
                    }
                }
                #endregion
                #region 整数控件默认值
                // The type branches are independent ifs, but a type name can match at most one of
                // them. Both "int" and "Int16" produce an Int32 value.
                if ((ColumnType.ToUpper() == ("int").ToUpper() | ColumnType.ToUpper() == ("Int16").ToUpper()))
                {
                    // The "NULL" marker and an empty string become "0", so integer columns get 0
                    // instead of null.
                    if (Value == "NULL")
                    {
                        Value = "0";
                    }

                    if (Value == "DBNULL")
                    {
                        Value = "0";
                    }

                    if (Value == "")
                    {
                        Value = "0";
                    }

                    // Convert.ToInt32 rejects decimal text such as "3.7". The fallback parses it
                    // as decimal and rounds to the nearest integer, with ties to even: "3.7" gives
                    // 4 and "2.5" gives 2. Non-numeric text makes the fallback throw, which goes
                    // to the outer catch.
                    try
                    {
                        Data = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        Data = Convert.ToInt32(Convert.ToDecimal(Value));
                    }
                }
                #endregion
                #region 小数控件默认值
                // Empty text becomes 0. Other text is parsed with the current culture's number
                // format.
                if (ColumnType.ToUpper() == ("Double").ToUpper())
                {
                    if (Value == "")
                    {
                        Value = "0";
                    }
                    Data = Convert.ToDouble(Value);
                }
                #endregion
                #region 文本控件默认值
                // String columns keep the text as it is.
                if (ColumnType.ToUpper() == ("String").ToUpper())
                {
                    Data = Value;
                    Data = Data.ToString();
                }
                #endregion
            }
            catch (System.Exception error_message)
            {
                // The error is reported, and the method still returns Data, which holds whatever
                // was assigned before the failure, usually the raw string.
                Global_Variables.FunctionSet.MessgeError(this, error_message, "", "控件默认值", BillName ?? "", true);
            }

            return Data;
        }
        #endregion

        #region 库存物料列表数据更新
        /// <summary>
        /// Adds the quantity control's value to UpdateRow and applies the price, discount and tax
        /// controls. It then recomputes formula columns, posts a UI refresh and backs up the row.
        /// If Old_GoodsRow is given, that row is also handed to a UI callback and backed up.
        /// Returns UpdateRow on success, or null after reporting an error.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata(Context context, DataRow UpdateRow, DataRow Old_GoodsRow)
        {
            try
            {
                // Configuration checks run only in debug state. In release, a missing control or
                // column fails later with a less specific exception.
                if (Global_Variables.IsDebugState)
                {
                    if (Ctrl_D_GoodsNumber == null)
                    {
                        throw new System.Exception("未生成Ctrl_GoodsNumber控件");
                    }
                }

                // The control's text is the increment. Blank or whitespace text counts as adding
                // zero.
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;
                if (string.IsNullOrWhiteSpace(Goods_Add_Number))
                {
                    Goods_Add_Number = "0";
                }

                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new System.Exception("D_Qty_ColumnName此属性未设置");
                    }

                    if (UpdateRow.Table.Columns.Contains(D_Qty_ColumnName) == false)
                    {
                        throw new System.Exception("当前opendetail表没有" + D_Qty_ColumnName + ResourceStrings.ReadStoredString(11044));
                    }
                }
                #region 数量
                // The result is discarded. The call only makes a non-numeric existing quantity
                // throw to the outer catch before any cell is written.
                System.Convert.ToDouble(UpdateRow[D_Qty_ColumnName]);

                // The row's index in D_DataTable is used as the index into NewAdapter, so adapter
                // items must stay in the same order as the table rows.
                int Row_Position = this.D_DataTable.Rows.IndexOf(UpdateRow);
                // Both operands are converted before the assignment, so bad increment text throws
                // without changing the row. Example: a stored 5 plus control text "3" gives 8.
                UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                // The adapter's source row gets the same value so the list item matches the table
                // row.
                this.NewAdapter[Row_Position].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                #endregion
                #region 价格
                // The price, discount and tax controls are copied only when the login setting
                // "<BillName>允许改单价" is anything other than "1".
                if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "允许改单价", "").ToString() != "1")
                {
                    // Each field has its own try block, so a failure in one, such as empty control
                    // text, leaves that column unchanged and does not stop the others.
                    try
                    {
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState)
                            {
                                if (UpdateRow.Table.Columns.Contains(D_Price_ColumnName) == false)
                                {
                                    throw new System.Exception("当前opendetail表没有[" + D_Price_ColumnName + ResourceStrings.ReadStoredString(11044));
                                }
                            }

                            // Empty or non-numeric price text throws here, and the existing price
                            // is kept.
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            this.NewAdapter[Row_Position].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            // The discount control's target column name comes from its own
                            // configuration row, not from a field of this class.
                            string ColumnName = Ctrl_D_Discount.Ctrl_DataRow["ColumnName"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            this.NewAdapter[Row_Position].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            // Tax works the same way as discount: the column comes from the
                            // control's configuration, and the value is written to both the row
                            // and the adapter.
                            string ColumnName = Ctrl_D_Tax.Ctrl_DataRow["ColumnName"].ToString();
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            this.NewAdapter[Row_Position].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch
                    {
                    }

                }
                #endregion
                #region 单据公式
                // Clone copies only the schema. Values are then copied by column index into a
                // scratch row, so formulas see the updated quantity and price without touching
                // D_DataTable.
                DataTable V_DataTable = D_DataTable.Clone();
                DataRow V_DataRow = V_DataTable.NewRow();
                for (int j = 0; j < D_DataTable.Columns.Count; j++)
                {
                    V_DataRow[j] = UpdateRow[j];
                }
                // The scratch table holds exactly this one row, so Compute below evaluates each
                // expression over this row alone.
                V_DataTable.Rows.Add(V_DataRow);

                #region 填充公式集合
                // FormulaList is filled once, on the first call with an empty list, from every
                // control row that has a non-empty Formula. Later calls reuse it, and so does
                // GoodsList_Updata2.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        string Control_ColumnName = D_CtrlRows[i]["ColumnName"].ToString();
                        string LabelName = D_CtrlRows[i]["LabelName"].ToString();

                        if (D_CtrlRows[i]["Formula"].ToString() != "")
                        {
                            // Each entry holds three items: the target column name, the control's
                            // label, and the expression text.
                            string[] Formula = new string[3];
                            Formula[0] = Control_ColumnName;
                            Formula[1] = LabelName;
                            Formula[2] = D_CtrlRows[i]["Formula"].ToString();
                            FormulaList.Add(Formula);
                        }
                    }
                }
                #endregion
                // The before-hook gets both rows by ref, so it can adjust or replace UpdateRow and
                // the scratch row before formulas run.
                if (billCheckHandler != null)
                {
                    billCheckHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref V_DataRow, ref Old_GoodsRow);
                }
                // Formulas run in list order, and each result is written into the scratch row. A
                // later formula therefore sees the results of earlier ones, and reordering the
                // control rows can change the results.
                for (int fi = 0; fi < FormulaList.Count; fi++)
                {
                    string[] Formula = FormulaList[fi];
                    try
                    {
                        // An empty filter string selects all rows of the one-row scratch table.
                        object Value = V_DataTable.Compute(Formula[2].ToString(), "");
                        V_DataRow[Formula[0]] = Value;
                        UpdateRow[Formula[0]] = Value;
                        this.NewAdapter[Row_Position].SourceRow[Formula[0]] = Value;
                    }
                    catch (System.Exception error_message)
                    {
                        // The wrapped message names the column, the label and the expression. The
                        // outer catch reports it and returns null, and the quantity and price
                        // values already written stay in UpdateRow.
                        throw new System.Exception("控件[" + Formula[0] + "]的默认值公式执行错误." + System.Environment.NewLine + "控件名称：" + Formula[1] + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + "表达式：" + Formula[2] + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + "错误原因：" + error_message.Message, error_message);
                    }
                }
                V_DataTable.Dispose();

                // The after-hook sees the rows with all formula results applied.
                if (billCheckHandler != null)
                {
                    billCheckHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Old_GoodsRow);
                }
                #endregion
                #region 会话修改事件
                // This object carries the owner and both rows to the UI-thread callback.
                // RunOnUiThread may run it after this method has returned.
                GoodsUpdateContext updateContext = new GoodsUpdateContext();
                updateContext.Owner = this;
                updateContext.UpdateRow = UpdateRow;
                updateContext.Old_GoodsRow = Old_GoodsRow;
                ((Activity)context).RunOnUiThread(new Action(updateContext.RefreshAfterUpdate));
                #endregion
                #region SQL数据库备份
                try
                {
                    // When backup is enabled, the stored copy keyed by the row's PDA_RowNum value
                    // is deleted and saved again, replacing it with the current values. A backup
                    // failure does not stop the update.
                    if (CommonVariable.Temporary_Check_BackUp == true)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, System.Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), "      ");
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, System.Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, "      ");
                    }
                }
                catch
                {
                }
                #endregion
                #region 旧行
                // The old-row work runs only when the caller supplied one.
                if (Old_GoodsRow != null)
                {
                    // The add-number context points at the update context and carries the same
                    // increment text as the main row received.
                    GoodsAddNumberContext addNumberContext = new GoodsAddNumberContext();
                    addNumberContext.Owner = updateContext;
                    addNumberContext.Goods_Add_Number = Goods_Add_Number;
                    ((Activity)context).RunOnUiThread(new Action(addNumberContext.AddNumberToRow));
                    #region SQL数据库备份
                    try
                    {
                        // The old row's backup uses the same delete-then-save replacement, keyed
                        // by its own PDA_RowNum.
                        if (CommonVariable.Temporary_Check_BackUp == true)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, System.Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), "                            ");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, System.Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), Old_GoodsRow, "                            ");
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                }
                #endregion
                // Returns UpdateRow, which a handler hook may have replaced through its ref
                // parameter.
                return UpdateRow;
            }
            catch (System.Exception ex)
            {
                // Returning null tells the caller that the update failed after the error was
                // shown, although earlier writes may already be in the row.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新库存数量", "Bill_" + BillName, true);
                return null;
            }
        }
        #endregion

        #region 库存物料列表数据更新（支付组）
        /// <summary>
        /// Same sequence as GoodsList_Updata, with two differences. Adapter items are reached by
        /// casting GridView1's list adapter to DataGridView_MultiLine_ItemAdapter each time. The UI
        /// callbacks use GoodsUpdateContext2 and GoodsAddNumberContext2.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow, DataRow Old_GoodsRow)
        {
            try
            {
                if (Global_Variables.IsDebugState)
                {
                    if (Ctrl_D_GoodsNumber == null)
                    {
                        throw new System.Exception("未生成Ctrl_GoodsNumber控件");
                    }
                }

                // The quantity control's text is the increment, and blank text counts as zero.
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;

                if (string.IsNullOrWhiteSpace(Goods_Add_Number))
                {
                    Goods_Add_Number = "0";
                }

                // These checks mirror those of GoodsList_Updata and run only in debug state.
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new System.Exception("D_Qty_ColumnName此属性未设置");
                    }

                    if (UpdateRow.Table.Columns.Contains(D_Qty_ColumnName) == false)
                    {
                        throw new System.Exception("当前opendetail表没有" + D_Qty_ColumnName + ResourceStrings.ReadStoredString(11044));
                    }
                }
                #region 数量
                // The existing quantity is validated before any write, exactly as in
                // GoodsList_Updata.
                System.Convert.ToDouble(UpdateRow[D_Qty_ColumnName]);

                // The row index must also be the index into the grid's adapter.
                int Row_Position = this.D_DataTable.Rows.IndexOf(UpdateRow);
                // Example: a stored 2 plus control text "1.5" gives 3.5.
                UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                ((DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter)[Row_Position].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                #endregion
                #region 价格
                // The same login setting gates the price, discount and tax copying.
                if (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "允许改单价", "").ToString() != "1")
                {
                    try
                    {
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState)
                            {
                                if (UpdateRow.Table.Columns.Contains(D_Price_ColumnName) == false)
                                {
                                    throw new System.Exception("当前opendetail表没有[" + D_Price_ColumnName + ResourceStrings.ReadStoredString(11044));
                                }
                            }

                            // Empty price text throws, and the catch below keeps the old price.
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter)[Row_Position].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            string ColumnName = Ctrl_D_Discount.Ctrl_DataRow["ColumnName"].ToString();
                            // The discount column name comes from the control's configuration row.
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter)[Row_Position].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch
                    {
                    }

                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            string ColumnName = Ctrl_D_Tax.Ctrl_DataRow["ColumnName"].ToString();
                            // The tax value goes to the column named in the tax control's
                            // configuration row.
                            UpdateRow[ColumnName] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            ((DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter)[Row_Position].SourceRow[ColumnName] = UpdateRow[ColumnName];
                        }
                    }
                    catch
                    {
                    }
                }
                #endregion
                #region 单据公式
                // A one-row scratch copy is built so formulas can be computed without touching
                // D_DataTable.
                DataTable V_DataTable = D_DataTable.Clone();
                DataRow V_DataRow = V_DataTable.NewRow();
                for (int j = 0; j < D_DataTable.Columns.Count; j++)
                {
                    V_DataRow[j] = UpdateRow[j];
                }
                V_DataTable.Rows.Add(V_DataRow);

                #region 填充公式集合
                // The cached list is shared with GoodsList_Updata, so whichever method runs first
                // fills it.
                if (FormulaList.Count == 0)
                {
                    for (int i = 0; i < D_CtrlRows.Length; i++)
                    {
                        string Control_ColumnName = D_CtrlRows[i]["ColumnName"].ToString();
                        string LabelName = D_CtrlRows[i]["LabelName"].ToString();

                        if (D_CtrlRows[i]["Formula"].ToString() != "")
                        {
                            string[] Formula = new string[3];
                            Formula[0] = Control_ColumnName;
                            Formula[1] = LabelName;
                            Formula[2] = D_CtrlRows[i]["Formula"].ToString();
                            FormulaList.Add(Formula);
                        }
                    }
                }
                #endregion
                // The before-hook can replace the rows through its ref parameters before
                // evaluation.
                if (billCheckHandler != null)
                {
                    billCheckHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref V_DataRow, ref Old_GoodsRow);
                }
                // Formulas run in list order, and each result feeds later formulas through the
                // scratch row.
                for (int fi = 0; fi < FormulaList.Count; fi++)
                {
                    string[] Formula = FormulaList[fi];
                    try
                    {
                        object Value = V_DataTable.Compute(Formula[2].ToString(), "");
                        V_DataRow[Formula[0]] = Value;
                        UpdateRow[Formula[0]] = Value;
                        ((DataGridView_MultiLine_ItemAdapter)this.GridView1.DataGrid_ListView.Adapter)[Row_Position].SourceRow[Formula[0]] = Value;
                    }
                    catch (System.Exception error_message)
                    {
                        // The error message is built as in GoodsList_Updata, and the outer catch
                        // reports it and returns null.
                        throw new System.Exception("控件[" + Formula[0] + "]的默认值公式执行错误." + System.Environment.NewLine + "控件名称：" + Formula[1] + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + "表达式：" + Formula[2] + ResourceStrings.ReadStoredString(11044) + System.Environment.NewLine + "错误原因：" + error_message.Message, error_message);
                    }
                }
                V_DataTable.Dispose();

                // The after-hook runs once all formula columns are applied.
                if (billCheckHandler != null)
                {
                    billCheckHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Old_GoodsRow);
                }
                #endregion
                #region 会话修改事件
                // The UI-thread callback here is RefreshGridSelection on the second context type.
                GoodsUpdateContext2 updateContext = new GoodsUpdateContext2();
                updateContext.Owner = this;
                updateContext.UpdateRow = UpdateRow;
                updateContext.Old_GoodsRow = Old_GoodsRow;
                ((Activity)context).RunOnUiThread(new Action(updateContext.RefreshGridSelection));
                #endregion
                #region SQL数据库备份
                try
                {
                    if (CommonVariable.Temporary_Check_BackUp == true)
                    {
                        // When backup is enabled, the stored copy for this PDA_RowNum is replaced.
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, System.Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), "      ");
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, System.Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, "      ");
                    }
                }
                catch
                {
                }
                #endregion
                #region 旧行
                if (Old_GoodsRow != null)
                {
                    // The old row's callback is AddNumberToOldGridRow, given the same increment
                    // text.
                    GoodsAddNumberContext2 addNumberContext = new GoodsAddNumberContext2();
                    addNumberContext.Owner = updateContext;
                    addNumberContext.Goods_Add_Number = Goods_Add_Number;
                    ((Activity)context).RunOnUiThread(new Action(addNumberContext.AddNumberToOldGridRow));
                    #region SQL数据库备份
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp == true)
                        {
                            // The old row's backup is replaced using its own PDA_RowNum.
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE, System.Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), "                            ");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE, System.Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), Old_GoodsRow, "                            ");
                        }
                    }
                    catch
                    {
                    }
                    #endregion
                }
                #endregion
                // Returns UpdateRow, which the hooks may have replaced.
                return UpdateRow;
            }
            catch (System.Exception ex)
            {
                // The error is reported with the same caption as GoodsList_Updata, and null is
                // returned.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "更新库存数量", "Bill_" + BillName, true);
                return null;
            }
        }
        #endregion
    }
}
