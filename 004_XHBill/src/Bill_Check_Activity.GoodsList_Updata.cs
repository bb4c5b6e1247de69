/*
 * Fills in rows of a bill-check list when goods are referenced again, and turns control text into
 * typed column values. Both update methods follow the same path. They add the entered quantity to
 * the row, and may copy price, discount and tax from the header controls. They then run the column
 * formulas on a one-row copy and write every result back to the data row and to the list adapter's
 * source row. Last, they refresh the list on the UI thread and, if enabled, back the row up to
 * local SQLite. Both share FormulaList, which is built lazily on the first call and reused
 * afterwards.
 */
using System;
using FentaRix;
using System.Data;
using Android.Widget;
using Android.Content;
using Android.Runtime;
using Java.IO;
using Java.Sql;
using Android.Views;
using Android.App;
using Android.OS;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// _验单引用
    /// </summary>
    public partial class Bill_Check_Activity : Activity
    {
        //普通_  获取控件的真实值
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public object Get_Ctrl_DefValue(string ColumnType,String Value)
        {
            // A value whose column type matches no branch below comes back as the original string,
            // and so does any value whose conversion throws, since the catch only reports the
            // error.
            object ReturnObj = Value;
            try
            {
                // A null value becomes DBNull before ColumnType is read. The literal "NULL" is
                // matched case-sensitively, so "null" passes through to the type branches.
                if (Value == null)
                return DBNull.Value;
                if (Value == "NULL")
                 return DBNull.Value;
                //(ExtType= "Date" DefValue="当前日期")
                if (ColumnType.ToUpper() == "DateTime".ToUpper())
                {
                    // Only exact date keywords are replaced. The date part always comes from
                    // Bill_StartDate, while the time part comes from the device clock. Any other
                    // non-empty text is kept as typed.
                    switch (Value.ToLower())
                    {
                        case "当前日期":
                            ReturnObj = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                            break;
                        case "当前日期时分":
                            ReturnObj = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm");
                            break;
                        case "当前日期时分秒":
                            ReturnObj = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                            break;
                        case "当前时分秒":
                            ReturnObj = DateTime.Now.ToString("HH:mm:ss");
                            break;
                        // An empty date becomes DBNull, but an empty INT or Float value later
                        // becomes 0.
                        case "":
                            ReturnObj = DBNull.Value;
                            break;
                        default:
                            break;
                    }
                }
                // Type names are compared case-insensitively, so "int", "INT" and "TinyInt" all
                // take this branch.
                if (ColumnType.ToUpper() == "INT".ToUpper() || ColumnType.ToUpper() == "tinyint".ToUpper())
                {
                    if (Value == "<true>")
                    {
                        Value = "1";
                    }
                    if (Value == "<false>")
                    {
                        Value = "0";
                    }
                    if (Value == "")
                    {
                        Value = "0";
                    }

                    // Convert.ToInt32 rejects decimal text such as "3.7", so the fallback parses
                    // it as decimal first. Convert.ToInt32(decimal) rounds to even: "3.7" gives 4,
                    // "2.5" gives 2 and "3.5" gives 4.
                    try
                    {
                        ReturnObj = Convert.ToInt32(Value);
                    }
                    catch
                    {
                        ReturnObj = Convert.ToInt32(Convert.ToDecimal(Value));
                    }

                }
                // Float values are parsed with the current culture's number format.
                if (ColumnType.ToUpper() == "Float".ToUpper())
                {
                    if (Value == "")
                    {
                        Value = "0";
                    }
                    ReturnObj = Convert.ToDouble(Value);
                }
                if (ColumnType.ToUpper() == "VarChar".ToUpper())
                {
                    ReturnObj = Value.ToString();
                }
            }
            catch (System.Exception ex)
            {
                // After reporting, the method still returns ReturnObj, which holds whatever was
                // assigned before the failure.
                FunctionSet.MessgeError(this, ex, "",
                        "获取控件真实值失败！", BillName, true);
            }
            return ReturnObj;
        }
        /// <summary>
        /// 根据选择的行 与数据表 进行修改数据
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GoodsList_Updata(Context context, DataRow UpdateRow, DataRow Old_GoodsRow)
        {
            // Any exception not caught by an inner try ends the whole update. It is reported
            // below, and the refresh and backup steps are skipped.
            try
            {
                // These guard checks run only in debug state. In normal use, a missing control or
                // column fails later with a general exception that the outer catch reports.
                if (Global_Variables.IsDebugState&&Ctrl_D_GoodsNumber ==null)
                {
                    throw new Exception("Ctrl_D_GoodsNumber控件不能为空！");
                }
                //此解决错误的进入
                String Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;
                // A blank quantity box adds nothing. For example, an existing quantity of 5 stays
                // 5, while "3" makes it 8.
                if (String.IsNullOrWhiteSpace(Goods_Add_Number))
                {
                    Goods_Add_Number = "0";
                }

                if(Global_Variables.IsDebugState) {
                    if (String.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("D_Qty_ColumnName不能为空！");
                    }
                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception("单据子表中不存在列" + D_Qty_ColumnName + "，提醒：显示列都应在数据列中维护！");
                    }
                }
                //---------引用 数量识别 与单头设置一致
                Double D_Qty = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]);

                //每次引用前读取 一次
                int index2 = D_DataTable.Rows.IndexOf(UpdateRow);
                // The sum is written to the data row and then copied into the adapter item at the
                // same index. The list shows the adapter's own source row, so both must be set.
                UpdateRow[D_Qty_ColumnName] =Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                NewAdapter[index2].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                //---------引用 数量识别 与单头设置一致

                //判断是否 选择 引用时使用价格     默认选择为覆盖模式
                if (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "是否覆盖价格字段", "").ToString() != "<true>" || IsChange)
                {
                    //计算金额
                    //价格
                    try
                    {
                        // This block runs when the login setting for this bill is not "<true>" or
                        // when IsChange is set. Each of price, discount and tax has its own try,
                        // so text that fails to parse in one control leaves that column unchanged
                        // and does not stop the others.
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(D_Price_ColumnName))
                            {
                                throw new Exception("价格" + D_Price_ColumnName + "不存在！");
                            }
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            NewAdapter[index2].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch
                    {

                    }
                    //折扣
                    try
                    {
                        // Discount and tax find their target column through the COLUMN_NAME field
                        // of the control's definition row, not through a fixed column name.
                        if (Ctrl_D_Discount != null)
                        {
                            //控件名称
                            String cs = Ctrl_D_Discount.Ctrl_DataRow["COLUMN_NAME"].ToString();
                            UpdateRow[cs] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            NewAdapter[index2].SourceRow[cs] = UpdateRow[cs];
                        }
                    }
                    catch
                    {

                    }
                    //税率
                    try
                    {
                        if (Ctrl_D_Tax != null)
                        {
                            //控件名称
                            String cs = Ctrl_D_Tax.Ctrl_DataRow["COLUMN_NAME"].ToString();
                            UpdateRow[cs] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            NewAdapter[index2].SourceRow[cs] = UpdateRow[cs];
                        }
                    }
                    catch
                    {

                    }
                }
                // Clone copies only the schema. The scratch table holds a single copy of the row,
                // so each formula expression is evaluated against this row's values alone.
                DataTable GoodsItemRow_DataTable = D_DataTable.Clone();
                DataRow newRow = GoodsItemRow_DataTable.NewRow();
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    newRow[i] = UpdateRow[i];
                }
                GoodsItemRow_DataTable.Rows.Add(newRow);
                // The formula list is built only once, from the control definitions that have a
                // non-empty ColP_Formula. Each entry holds the column name, the display name and
                // the expression, in that order. Later calls reuse it, so changes to D_CtrlRows
                // after the first call are not picked up.
                if (FormulaList.Count == 0)
                {
                    for (int c3 = 0; c3 < D_CtrlRows.Length; c3++)
                    {
                        String cs = D_CtrlRows[c3]["COLUMN_NAME"].ToString();
                        String NALME = D_CtrlRows[c3]["NAME"].ToString();
                        if (D_CtrlRows[c3]["ColP_Formula"].ToString() != "")
                        {
                            String[] itemds = new string[] { cs, NALME, D_CtrlRows[c3]["ColP_Formula"].ToString() };
                            FormulaList.Add(itemds);
                        }
                    }
                }
                // The before-hook receives both rows by ref and may change newRow, so its values
                // feed into the formulas.
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref newRow);
                }
                // Formulas run in list order. Each result is stored into newRow before the next
                // one is computed, so a later formula sees the results of earlier ones.
                for (int c = 0; c < FormulaList.Count; c++)
                {
                    String[] FormulaRr = FormulaList[c];
                    try
                    {
                        object d3p = GoodsItemRow_DataTable.Compute(FormulaRr[2].ToString(), "");
                        newRow[FormulaRr[0]] = d3p;
                        UpdateRow[FormulaRr[0]] = d3p;
                        NewAdapter[index2].SourceRow[FormulaRr[0]] = d3p;
                    }
                    catch (System.Exception ex)
                    {
                        // The rethrown message names the column, its display name and the
                        // expression, and keeps the original exception as the inner one. The outer
                        // catch then reports it.
                        throw new System.Exception("列:" + FormulaRr[0] + "的公式计算失败！" + System.Environment.NewLine + "列名:" + FormulaRr[1] + System.Environment.NewLine + "公式:" + FormulaRr[2] + System.Environment.NewLine + "失败原因:" + ex.Message, ex);
                    }
                }
                // The after-hook runs only once every formula has succeeded, and it sees the final
                // values.
                GoodsItemRow_DataTable.Dispose();
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);
                }
                (context as Activity).RunOnUiThread(() =>
                {
                    // 刷新列表
                    NewAdapter.NotifyDataSetChanged();
                });
                //备份
                try
                {
                    // Deleting before saving keeps a single backup record per PDA row number in
                    // the CheckBill_List set.
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE,
                             Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), DataName.CheckBill_List);
                        FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE,
                             Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, DataName.CheckBill_List);
                    }
                }
                catch
                {

                }

                // Old_GoodsRow is captured by the lambda and read later on the UI thread. Its
                // row-number key is removed from and re-added to the adapter's check list before
                // the view is refreshed.
                if (Old_GoodsRow != null)
                {
                    (context as Activity).RunOnUiThread(() =>
                    {
                        // The key is the row number as a string, taken from the PDA_RowNum column.
                        NewAdapter.L_Check.RemoveAt(Old_GoodsRow[CommonVariable.PDA_RowNum].ToString());
                        NewAdapter.L_Check.Add(Old_GoodsRow[CommonVariable.PDA_RowNum].ToString());
                        // 刷新列表
                        NewAdapter.NotifyDataSetChanged();
                    });

                    // The old row is backed up into the CheckBill_HList set, separate from the
                    // list rows saved above. Backup failures are ignored and do not undo the
                    // update.
                    try
                    {
                        if (CommonVariable.Temporary_Check_BackUp)
                        {
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE,
                                Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), DataName.CheckBill_HList);
                            FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE,
                                Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), Old_GoodsRow, DataName.CheckBill_HList);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (System.Exception ex)
            {
                // Every failure the outer catch receives, including formula errors, is shown with
                // the bill name in the title.
                FunctionSet.MessgeError(this, ex, "",
                        "修改GoodsList错误！", "修改GoodsList" + BillName, true);
            }
        }
        /// <summary>
        /// Runs the same update as GoodsList_Updata. The adapter is read from GridView1's list view
        /// and cast on each use instead of being taken from NewAdapter. When Old_GoodsRow is given,
        /// this version only refreshes the list and backs up that row; it does not change the check
        /// list.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void GoodsList_Updata2(Context context, DataRow UpdateRow, DataRow Old_GoodsRow)
        {
            try
            {
                if (Global_Variables.IsDebugState && Ctrl_D_GoodsNumber == null)
                {
                    throw new Exception("Ctrl_D_GoodsNumber控件不能为空！");
                }
                //此解决错误的进入
                String Goods_Add_Number = Ctrl_D_GoodsNumber.ShowText;
                // A blank or whitespace quantity counts as 0, so the stored quantity is rewritten
                // but stays the same.
                if (String.IsNullOrWhiteSpace(Goods_Add_Number))
                {
                    Goods_Add_Number = "0";
                }

                // These checks run only in debug state. Otherwise a missing quantity column fails
                // on the read below and is reported by the outer catch.
                if (Global_Variables.IsDebugState)
                {
                    if (String.IsNullOrWhiteSpace(D_Qty_ColumnName))
                    {
                        throw new Exception("D_Qty_ColumnName不能为空！");
                    }
                    if (!UpdateRow.Table.Columns.Contains(D_Qty_ColumnName))
                    {
                        throw new Exception("单据子表中不存在列" + D_Qty_ColumnName + "，提醒：显示列都应在数据列中维护！");
                    }
                }
                //---------引用 数量识别 与单头设置一致
                Double D_Qty = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]);

                //每次引用前读取 一次
                int index2 = D_DataTable.Rows.IndexOf(UpdateRow);
                // The index from D_DataTable is assumed to match the item position in the grid's
                // adapter.
                UpdateRow[D_Qty_ColumnName] = Convert.ToDouble(UpdateRow[D_Qty_ColumnName]) + Convert.ToDouble(Goods_Add_Number);
                (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter)[index2].SourceRow[D_Qty_ColumnName] = UpdateRow[D_Qty_ColumnName];
                //---------引用 数量识别 与单头设置一致

                //判断是否 选择 引用时使用价格     默认选择为覆盖模式
                if (Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "是否覆盖价格字段", "").ToString() != "<true>" || IsChange)
                {
                    //计算金额
                    //价格
                    try
                    {
                        // Runs under the same setting and IsChange condition as in
                        // GoodsList_Updata. Each field has its own try, so a bad price entry still
                        // lets discount and tax be copied.
                        if (D_Price_ColumnName != "")
                        {
                            if (Global_Variables.IsDebugState && !UpdateRow.Table.Columns.Contains(D_Price_ColumnName))
                            {
                                throw new Exception("价格" + D_Price_ColumnName + "不存在！");
                            }
                            UpdateRow[D_Price_ColumnName] = Convert.ToDouble(Ctrl_D_Price.ShowText);
                            (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter)[index2].SourceRow[D_Price_ColumnName] = UpdateRow[D_Price_ColumnName];
                        }
                    }
                    catch
                    {

                    }
                    //折扣
                    try
                    {
                        // The discount column name comes from the control's definition row.
                        if (Ctrl_D_Discount != null)
                        {
                            //控件名称
                            String cs = Ctrl_D_Discount.Ctrl_DataRow["COLUMN_NAME"].ToString();
                            UpdateRow[cs] = Convert.ToDouble(Ctrl_D_Discount.ShowText);
                            (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter)[index2].SourceRow[cs] = UpdateRow[cs];
                        }
                    }
                    catch
                    {

                    }
                    //税率
                    try
                    {
                        // The tax column name also comes from the control's definition row.
                        if (Ctrl_D_Tax != null)
                        {
                            //控件名称
                            String cs = Ctrl_D_Tax.Ctrl_DataRow["COLUMN_NAME"].ToString();
                            UpdateRow[cs] = Convert.ToDouble(Ctrl_D_Tax.ShowText);
                            (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter)[index2].SourceRow[cs] = UpdateRow[cs];
                        }
                    }
                    catch
                    {

                    }
                }
                // This scratch table exists only to evaluate the formulas on one row, and it is
                // disposed once they finish.
                DataTable GoodsItemRow_DataTable = D_DataTable.Clone();
                DataRow newRow = GoodsItemRow_DataTable.NewRow();
                for (int i = 0; i < D_DataTable.Columns.Count; i++)
                {
                    newRow[i] = UpdateRow[i];
                }
                GoodsItemRow_DataTable.Rows.Add(newRow);
                // This uses the same shared FormulaList as GoodsList_Updata, so whichever method
                // runs first builds it for both.
                if (FormulaList.Count == 0)
                {
                    for (int c3 = 0; c3 < D_CtrlRows.Length; c3++)
                    {
                        String cs = D_CtrlRows[c3]["COLUMN_NAME"].ToString();
                        String NALME = D_CtrlRows[c3]["NAME"].ToString();
                        if (D_CtrlRows[c3]["ColP_Formula"].ToString() != "")
                        {
                            String[] itemds = new string[] { cs, NALME, D_CtrlRows[c3]["ColP_Formula"].ToString() };
                            FormulaList.Add(itemds);
                        }
                    }
                }
                // The hook can change newRow before any formula reads it.
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.GoodsList_Update_FormulaList_before(context, BillName, ref UpdateRow, ref newRow);
                }
                // An earlier formula's result is visible to later ones through newRow.
                for (int c = 0; c < FormulaList.Count; c++)
                {
                    String[] FormulaRr = FormulaList[c];
                    try
                    {
                        // The filter is empty because the table holds only this row.
                        object d3p = GoodsItemRow_DataTable.Compute(FormulaRr[2].ToString(), "");
                        newRow[FormulaRr[0]] = d3p;
                        UpdateRow[FormulaRr[0]] = d3p;
                        (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter)[index2].SourceRow[FormulaRr[0]] = d3p;
                    }
                    catch (System.Exception ex)
                    {
                        // This exception escapes to the outer handler. Formulas later in the list
                        // are not computed, and the refresh and backup do not happen.
                        throw new System.Exception("列:" + FormulaRr[0] + "的公式计算失败！" + System.Environment.NewLine + "列名:" + FormulaRr[1] + System.Environment.NewLine + "公式:" + FormulaRr[2] + System.Environment.NewLine + "失败原因:" + ex.Message, ex);
                    }
                }
                // Disposing here frees the scratch table before the after-hook runs on the real
                // row.
                GoodsItemRow_DataTable.Dispose();
                if (Bill_Check_Event != null)
                {
                    Bill_Check_Event.GoodsList_Update_FormulaList_after(context, BillName, ref UpdateRow);
                }
                (context as Activity).RunOnUiThread(() =>
                {
                    // 刷新列表
                    (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                });
                //备份
                try
                {
                    // The delete-then-save pair replaces any earlier backup for this row number.
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE,
                             Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), DataName.CheckBill_List);
                        FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE,
                             Convert.ToInt32(UpdateRow[CommonVariable.PDA_RowNum]), UpdateRow, DataName.CheckBill_List);
                    }
                }
                catch
                {

                }

                // The refresh is posted to the UI thread, because this method may be called from
                // outside it.
                if (Old_GoodsRow != null)
                {
                    (context as Activity).RunOnUiThread(() =>
                    { 
                        (GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    });

                    try
                    {
                        // The old row's backup goes to the CheckBill_HList set, keyed by its own
                        // row number.
                        if (CommonVariable.Temporary_Check_BackUp)
                        {
                            FunctionSet.Temporary_Sqlite_Check_Delete(this, D_TableName_CE,
                                Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), DataName.CheckBill_HList);
                            FunctionSet.Temporary_Sqlite_Check_Save(this, D_TableName_CE,
                                Convert.ToInt32(Old_GoodsRow[CommonVariable.PDA_RowNum]), Old_GoodsRow, DataName.CheckBill_HList);
                        }
                    }
                    catch
                    {

                    }
                }
            }
            catch (System.Exception ex)
            {
                // The error title includes the bill name, so reports from different bills can be
                // told apart.
                FunctionSet.MessgeError(this, ex, "",
                        "修改GoodsList错误！", "修改GoodsList" + BillName, true);
            }
        }

    }

}
