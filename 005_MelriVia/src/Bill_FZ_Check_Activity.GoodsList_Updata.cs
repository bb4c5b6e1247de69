/*
 * Converts default-value text into a value typed for its column, and adds a quantity from an
 * on-screen control to an existing detail row of the bill. The two quantity methods follow one
 * flow. They add the quantity control's text to the row's quantity column and optionally overwrite
 * price, discount and tax from their controls. They then re-run every configured column formula on
 * a one-row copy and write each result back. Each value written to the row is also copied into the
 * list adapter item at the row's position in D_DataTable, and the optional checkHandler is called
 * before and after the formulas. FormulaList is built once from D_CtrlRows on first use and shared
 * by both methods; errors are reported through MessgeError rather than thrown, and the row is
 * returned either way.
 */
using System;
using Environment = System.Environment;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Views.InputMethods;
using Android.Media;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// 获取公式的默认值
        /// </summary>
        /// <param name="ColumnType">数据类型</param>
        /// <param name="Value">公式</param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Get_Ctrl_DefValue(string ColumnType, string Value)
        {
            // Starts as the raw string, so a ColumnType matching none of the branches below
            // returns Value unchanged. The same happens when a failure caught below occurs before
            // a branch assigns ResultValue.
            object ResultValue = Value;

            try
            {
                // Null and the exact text "Undefined" both yield DBNull.Value before ColumnType is
                // read.
                if (Value == null) { return DBNull.Value; }
                if (Value == "Undefined") { return DBNull.Value; }
                // Type names are compared case-insensitively by upper-casing both sides, so
                // "date", "Bit" and "BIT" all match. A null ColumnType throws here and the outer
                // catch returns Value as is.
                if (ColumnType.ToUpper() == "DATE".ToUpper())
                {
                    // Keywords are matched after lower-casing, so "SysDate" also works. Every date
                    // keyword except sysdate takes its day from Bill_StartDate, and any other text
                    // becomes DBNull.Value.
                    switch (Value.ToLower())
                    {
                        case "thismonth_first":
                            ResultValue = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                            break;
                        case "thismonth_now":
                            ResultValue = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                            break;
                        case "thismonth_eight":
                            // The digits in this format string are not date specifiers and are
                            // copied literally, so the result is always the bill start date at
                            // 08:00:00. The colons follow the current culture's time separator.
                            ResultValue = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("08:00:00");
                            break;
                        case "sysdate":
                            ResultValue = DateTime.Now.ToString("yyyy-MM-dd");
                            break;
                        default:
                            ResultValue = DBNull.Value;
                            break;
                    }
                }
                // Only the exact strings "True" and "False" are mapped to 1 and 0; empty text also
                // counts as 0.
                if (ColumnType.ToUpper() == "BOOL".ToUpper() || ColumnType.ToUpper() == "Bit".ToUpper())
                {
                    if (Value == "True") { Value = "1"; }
                    if (Value == "False") { Value = "0"; }
                    if (Value == "") { Value = "0"; }
                    try
                    {
                        ResultValue = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        // Fallback for numeric text with a fraction: "1.0" gives 1.
                        // Convert.ToInt32 on a decimal rounds half to even, so "0.5" gives 0 and
                        // "1.5" gives 2. Non-numeric text throws to the outer catch, leaving
                        // ResultValue as the original string.
                        ResultValue = Convert.ToInt32(Convert.ToDecimal(Value));
                    }
                }
                if (ColumnType.ToUpper() == "Decimal".ToUpper())
                {
                    if (Value == "") { Value = "0"; }
                    // Empty text becomes 0.0; whitespace-only or other non-numeric text throws,
                    // and the method then returns the original string.
                    ResultValue = Convert.ToDouble(Value);
                }
                if (ColumnType.ToUpper() == "String".ToUpper())
                {
                    ResultValue = Value.ToString().Trim();
                }
            }
            catch (Exception err)
            {
                // The error is reported, not rethrown, and the caller still receives ResultValue.
                Global_Variables.FunctionSet.MessgeError(this, err, string.Empty, "获取GridView列的默认值", BillName ?? "Bill", true);
            }
            return ResultValue;
        }

        /// <summary>
        /// 添加商品数量
        /// </summary>
        /// <param name="UpdateRow"></param>
        /// <param name="Source_GoodsRow"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata(Context context, DataRow UpdateRow, DataRow Source_GoodsRow)
        {
            try
            {
                // The debug-only checks here and below turn configuration gaps into readable
                // messages. Outside debug mode, a missing control or column fails with the
                // runtime's own exception, which the outer catch reports the same way.
                if (Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null) { throw new Exception("商品数量控件为空"); }
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;
                // Blank quantity text adds 0, which still runs the price, formula and backup steps
                // below.
                if (String.IsNullOrWhiteSpace(Goods_Add_Number)) { Goods_Add_Number = "0"; }

                if (Global_Variables.IsDebugState)
                {
                    if (String.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new Exception("数量字段为空");
                    }
                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new Exception("修改的行内没有选定的操作数量字段 [" + D_Qty_ColumnName + "] ");
                    }
                }

                Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]);
                // The adapter item at the same position is updated alongside the row, so this
                // relies on NewAdapter listing its items in D_DataTable's row order.
                int index = this.D_DataTable.Rows.IndexOf(UpdateRow);
                // Adds to the existing quantity rather than replacing it: an existing 3 and
                // control text "2" give 5. A DBNull or non-numeric existing value, or non-numeric
                // control text, throws here before any column changes.
                UpdateRow[this.D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                this.NewAdapter[index].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];

                // Price, discount and tax are taken from their controls unless the login setting
                // named BillName + "_新件不修改单价" reads exactly "True". IsChange forces the overwrite
                // even then.
                if ((Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "_新件不修改单价", "false")).ToString() != "True" || this.IsChange)
                {
                    // Price, discount and tax each sit behind their own empty catch. Bad text in
                    // one control leaves that column as it was without stopping the others or the
                    // formula pass.
                    try
                    {
                        if (this.D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
                            {
                                throw new Exception("修改的行内没有选定的操作单价字段[" + D_Price_ColumnName + "] ");
                            }

                            UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            this.NewAdapter[index].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            // The target column name comes from the control's own CopyValue
                            // setting rather than a fixed name; the tax block below does the same.
                            String Discount_str = Ctrl_D_Discount.Ctrl_DataRow["CopyValue"].ToString();
                            UpdateRow[Discount_str] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            this.NewAdapter[index].SourceRow[Discount_str] = UpdateRow[Discount_str];
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            String Tax_str = Ctrl_D_Tax.Ctrl_DataRow["CopyValue"].ToString();
                            UpdateRow[Tax_str] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            this.NewAdapter[index].SourceRow[Tax_str] = UpdateRow[Tax_str];
                        }
                    }
                    catch { }
                }

                // Clone copies only the schema, so adding this single row gives a table whose
                // Compute results depend on this row alone, not on the other detail rows.
                DataTable dataTable2 = this.D_DataTable.Clone();
                DataRow dataRow2 = dataTable2.NewRow();

                for (int i = 0; i < (this.D_DataTable.Columns.Count); i++)
                {
                    // Copied by column ordinal, so UpdateRow must have at least as many columns as
                    // D_DataTable in the same order.
                    dataRow2[i] = UpdateRow[i];
                }
                dataTable2.Rows.Add(dataRow2);

                // FormulaList is filled only while empty, so it is built from D_CtrlRows on the
                // first call and reused afterward. Each entry holds the target column, ColumnType
                // and formula text, and controls without an ExecuteFormula are left out.
                if (this.FormulaList.Count == 0)
                {
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        String CopyValue = this.D_CtrlRows[i]["CopyValue"].ToString();
                        String ColumnType = this.D_CtrlRows[i]["ColumnType"].ToString();
                        if (this.D_CtrlRows[i]["ExecuteFormula"].ToString() != "")
                        {
                            this.FormulaList.Add(new string[] { CopyValue, ColumnType, this.D_CtrlRows[i]["ExecuteFormula"].ToString() });
                        }
                    }
                }

                if (checkHandler != null)
                {
                    // Runs after the quantity, price, discount and tax writes but before any
                    // formula. Every row is passed by ref, so the handler may replace the rows
                    // used by the rest of the method.
                    checkHandler.GoodsList_Update_FormulaList_before( context , BillName ,ref UpdateRow, ref dataRow2, ref Source_GoodsRow);
                }

                // Formulas run in list order, and each result is written into the scratch row
                // before the next is computed. A later formula that reads an earlier formula's
                // target column therefore sees the new value.
                for (int i = 0; i < this.FormulaList.Count; i++)
                {
                    String[] o = this.FormulaList[i];
                    try
                    {
                        // The empty filter argument includes every row of the scratch table, which
                        // holds only the copy of this row.
                        object VA = dataTable2.Compute(o[2].ToString() , "");
                        dataRow2[o[0]] = VA;
                        UpdateRow[o[0]] = VA;
                        this.NewAdapter[index].SourceRow[o[0]] = VA;
                    }
                    catch (Exception ex)
                    {
                        // Wraps the failure with the target column and formula text and leaves
                        // through the outer catch. Results of earlier formulas stay written, and
                        // the after-hook, list refresh and backup are skipped.
                        throw new Exception("计算列 [" + o[0] + "]" + Environment.NewLine + "公式 [" + o[1] + "] " + Environment.NewLine + "判断公式 [" + o[2] + "] " + Environment.NewLine + "错误信息：" + ex.Message, ex);
                    }
                }
                dataTable2.Dispose();


                if (checkHandler != null)
                {
                    // Called once all formula results are in place, so the handler sees the row as
                    // finally computed.
                    checkHandler.GoodsList_Update_FormulaList_after( context , BillName ,ref UpdateRow, ref Source_GoodsRow);
                }


                ((Activity)context).RunOnUiThread(new Action(() =>
                {
                    // The list is refreshed on the UI thread; context must be an Activity, or the
                    // cast throws into the outer catch after the row has been updated.
                    this.NewAdapter.Adapter_NotifyDataSetChanged();
                }));
                try
                {
                    // With backup on, the stored copy keyed by the row's PDA_RowNum is deleted and
                    // then saved again from the updated row. Failures here are swallowed and do
                    // not undo the in-memory changes.
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), "");
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, "");
                    }
                }
                catch { }
                if (Source_GoodsRow != null)
                {
                    ((Activity)context).RunOnUiThread(new Action(() =>
                    {
                        // Marks the row the goods came from as copied; the assignment is run
                        // through RunOnUiThread.
                        Source_GoodsRow["IsCopy"] = true;
                    }));
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp)
                        {
                            // Same delete-then-save backup as above, but for the source row and
                            // tagged "IsCopyClear".
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), "IsCopyClear");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), Source_GoodsRow, "IsCopyClear");
                        }
                    }
                    catch { }
                }
            }
            catch (Exception err)
            {
                // Reported rather than thrown; columns already changed keep their new values and
                // the row is still returned.
                Global_Variables.FunctionSet.MessgeError(this, err, string.Empty, "添加商品数量失败!!", "操作单据：[" + BillName, true);
            }
            // May be a different row from the one passed in if a checkHandler hook replaced it
            // through ref.
            return UpdateRow;
        }

        /// <summary>
        /// 添加商品数量
        /// </summary>
        /// <param name="UpdateRow"></param>
        /// <param name="Source_GoodsRow"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata2(Context context, DataRow UpdateRow, DataRow Source_GoodsRow)
        {
            try
            {
                if (Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null) { throw new Exception("商品数量控件为空"); }
                string Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;
                if (String.IsNullOrWhiteSpace(Goods_Add_Number)) { Goods_Add_Number = "0"; }

                if (Global_Variables.IsDebugState)
                {
                    if (String.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new Exception("数量字段为空");
                    }
                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new Exception("修改的行内没有选定的操作数量字段 [" + D_Qty_ColumnName + "] ");
                    }
                }

                Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]);
                int index = this.D_DataTable.Rows.IndexOf(UpdateRow);
                // Works like GoodsList_Updata, except that copied values go to the adapter
                // currently attached to GridView1's list view, cast with as to
                // DataGridView_MultiLine_ItemAdapter. If that adapter is of another type, the cast
                // gives null and the next write throws into the outer catch after the quantity on
                // UpdateRow was already increased.
                UpdateRow[this.D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[this.D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                ((GridView1.DataGrid_ListView.Adapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];

                if ((Global_Variables.FunctionSet.ReadLoginSetValue(this, this.BillName + "_新件不修改单价", "false")).ToString() != "True" || this.IsChange)
                {
                    try
                    {
                        if (this.D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(this.D_Price_ColumnName))
                            {
                                throw new Exception("修改的行内没有选定的操作单价字段[" + D_Price_ColumnName + "] ");
                            }

                            // A null adapter from the cast is caught by the empty catch here, as
                            // in the discount and tax blocks below, so only UpdateRow receives the
                            // new value.
                            UpdateRow[this.D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            ((GridView1.DataGrid_ListView.Adapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[this.D_Price_ColumnName] = UpdateRow[this.D_Price_ColumnName];
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_Discount != null)
                        {
                            String Discount_str  = Ctrl_D_Discount.Ctrl_DataRow["CopyValue"].ToString();                       
                            UpdateRow[Discount_str] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            ((GridView1.DataGrid_ListView.Adapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[Discount_str] = UpdateRow[Discount_str];
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            String Tax_str = Ctrl_D_Tax.Ctrl_DataRow["CopyValue"].ToString();
                            UpdateRow[Tax_str] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            ((GridView1.DataGrid_ListView.Adapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[Tax_str] = UpdateRow[Tax_str];
                        }
                    }
                    catch { }
                }

                DataTable dataTable2 = this.D_DataTable.Clone();
                DataRow dataRow2 = dataTable2.NewRow();

                for (int i = 0; i < (this.D_DataTable.Columns.Count); i++)
                {
                    dataRow2[i] = UpdateRow[i];
                }
                dataTable2.Rows.Add(dataRow2);

                // Shares the cached FormulaList with GoodsList_Updata, so whichever method runs
                // first builds it.
                if (this.FormulaList.Count == 0)
                {
                    for (int i = 0; i < this.D_CtrlRows.Length; i++)
                    {
                        String CopyValue = this.D_CtrlRows[i]["CopyValue"].ToString();
                        String ColumnType = this.D_CtrlRows[i]["ColumnType"].ToString();
                        if (this.D_CtrlRows[i]["ExecuteFormula"].ToString() != "")
                        {
                            this.FormulaList.Add(new string[] { CopyValue, ColumnType, this.D_CtrlRows[i]["ExecuteFormula"].ToString() });
                        }
                    }
                }

                if (checkHandler != null)
                {
                    checkHandler.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref dataRow2, ref Source_GoodsRow);
                }

                for (int i = 0; i < this.FormulaList.Count; i++)
                {
                    String[] o = this.FormulaList[i];
                    try
                    {
                        object VA = dataTable2.Compute(o[2].ToString(), "");
                        dataRow2[o[0]] = VA;
                        // Each formula result goes to the scratch row, then UpdateRow, then the
                        // list view's adapter item.
                        UpdateRow[o[0]] = VA;
                        ((GridView1.DataGrid_ListView.Adapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[o[0]] = VA;
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("计算列 [" + o[0] + "]" + Environment.NewLine + "公式 [" + o[1] + "] " + Environment.NewLine + "判断公式 [" + o[2] + "] " + Environment.NewLine + "错误信息：" + ex.Message, ex);
                    }
                }
                dataTable2.Dispose();


                if (checkHandler != null)
                {
                    checkHandler.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow, ref Source_GoodsRow);
                }

                
                ((Activity)context).RunOnUiThread(new Action(() =>
                {
                    // Notifies NewAdapter, not the GridView1 adapter that the writes above went
                    // to.
                    this.NewAdapter.Adapter_NotifyDataSetChanged();
                }));
                try
                {
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), "");
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, "");
                    }
                }
                catch { }
                if (Source_GoodsRow != null)
                {
                    ((Activity)context).RunOnUiThread(new Action(() =>
                    {
                        Source_GoodsRow["IsCopy"] = true;
                    }));
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), "IsCopyClear");
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[CommonVariable.PDA_RowNum]), Source_GoodsRow, "IsCopyClear");
                        }
                    }
                    catch { }
                }
            }
            catch (Exception err)
            {
                Global_Variables.FunctionSet.MessgeError(this, err, string.Empty, "添加商品数量失败!!", "操作单据：[" + BillName, true);
            }
            // As in GoodsList_Updata, this may be a row substituted by a checkHandler hook.
            return UpdateRow;
        }

    }
}
