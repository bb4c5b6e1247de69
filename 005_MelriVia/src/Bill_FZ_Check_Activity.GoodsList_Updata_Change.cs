/*
 * Recalculates one goods line of a bill check screen after its quantity changes, and finds the
 * goods line that matches what the user has entered. Both update methods copy the changed row into
 * a one-row scratch table and evaluate every configured formula there. Each result is written back
 * to the table row and to the matching list adapter item, and the list is refreshed on the UI
 * thread. The row may also be saved to a local SQLite backup, and the optional checkHandler can
 * adjust rows before and after the formulas run. FindGoodsList builds a DataTable filter from the
 * entry controls, lets User_ChangeClass rewrite it, and returns the first matching row of
 * D_DataTable.
 */
namespace MelriVia
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using System;
    using Environment = System.Environment;
    using System.Data;
    using System.Runtime.CompilerServices;
    using FentaRix;
    using static FentaRix.Struct_Class;
    using XH_Bill;

    public partial class Bill_FZ_Check_Activity : Activity
    {
        /// <summary>
        /// Sets UpdateRow's quantity column to SumNumber and reapplies all formulas. UpdateRow must
        /// belong to D_DataTable, because its position there is also used as the item position in
        /// NewAdapter. Any failure is reported through MessgeError and not rethrown. UpdateRow is
        /// returned either way, so after an error it may hold only the changes made before the
        /// failing step.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata_Change(Context context, double SumNumber, double Old_Number, DataRow UpdateRow, DataRow Source_GoodsRow)
        {
            try
            {
                int num1;
                // These checks run only in debug state, so in other states a missing quantity
                // column fails later, at the assignment below.
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4582));
                    }
                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4602) + this.D_Qty_ColumnName + StringTable.StringLookup.NG7y7jFGA9(4628));
                    }
                }
                // The row's position in D_DataTable is used as the adapter item position, so the
                // adapter's items must be in the same order as the table's rows.
                int index = this.D_DataTable.Rows.IndexOf(UpdateRow);
                UpdateRow[this.D_Qty_ColumnName] = SumNumber;
                // The adapter item keeps its own SourceRow, so each value written to UpdateRow is
                // also copied there for the list to show it.
                this.NewAdapter[index].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];
                // Clone copies only the schema. The scratch table therefore holds just the copy of
                // UpdateRow added below, and Compute sees no other goods line.
                DataTable dataTable = this.D_DataTable.Clone();
                DataRow row = dataTable.NewRow();
                for (num1 = 0; num1 < this.D_DataTable.Columns.Count; num1++)
                {
                    row[num1] = UpdateRow[num1];
                }
                dataTable.Rows.Add(row);
                // FormulaList is filled only while it is empty, so it is built on the first call
                // and reused afterward. Entry 0 is the target column, entry 1 appears only in the
                // error text, and entry 2 is the expression.
                if (this.FormulaList.Count == 0)
                {
                    num1 = 0;
                    while (num1 < this.D_CtrlRows.Length)
                    {
                        string str = this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4470)].ToString();
                        string str2 = this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4634)].ToString();
                        // Control rows whose expression field is empty add no formula.
                        if (!this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4654)].ToString().Equals(""))
                        {
                            string[] item = new string[] { str, str2, this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4654)].ToString() };
                            this.FormulaList.Add(item);
                        }
                        num1++;
                    }
                }
                // The before hook receives both UpdateRow and the scratch row by ref. It can
                // therefore change the inputs the formulas will read, or replace the rows
                // themselves.
                if (this.checkHandler != null)
                {
                    this.checkHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref row, ref Source_GoodsRow);
                }
                // Formulas run in list order, and each result goes into the scratch row first. A
                // later formula can therefore use an earlier result. For example, if the first
                // sets an amount column to 3 × 2.5 = 7.5, a second formula that reads the amount
                // sees 7.5.
                for (num1 = 0; num1 < this.FormulaList.Count; num1++)
                {
                    string[] strArray2 = this.FormulaList[num1];
                    try
                    {
                        // Compute uses an empty filter, so it evaluates the expression over the
                        // scratch table's one row. An aggregate such as a sum therefore gives just
                        // this row's value.
                        object obj2 = dataTable.Compute(strArray2[2].ToString(), "");
                        row[strArray2[0]] = obj2;
                        UpdateRow[strArray2[0]] = obj2;
                        this.NewAdapter[index].SourceRow[strArray2[0]] = obj2;
                        continue;
                    }
                    catch (Exception exception)
                    {
                        // The first failing formula ends the loop. The new exception carries the
                        // target column, label and expression, keeps the original as inner
                        // exception, and is reported by the outer catch.
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4678) + strArray2[0] + StringTable.StringLookup.NG7y7jFGA9(4690) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4700) + strArray2[1] + StringTable.StringLookup.NG7y7jFGA9(4628) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4712) + strArray2[2] + StringTable.StringLookup.NG7y7jFGA9(4628) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4724) + exception.Message, exception);
                    }
                }
                dataTable.Dispose();
                // The after hook runs once all formulas are written, with UpdateRow and
                // Source_GoodsRow passed by ref.
                if (this.checkHandler != null)
                {
                    this.checkHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Source_GoodsRow);
                }
                ((Activity) context).RunOnUiThread(delegate {
                    this.NewAdapter.NotifyDataSetChanged();
                });
                try
                {
                    // The stored copy is deleted and then saved again by its PDA_RowNum, so the
                    // backup holds one current copy rather than duplicates. Errors here are caught
                    // and dropped, so a backup problem does not stop the rest of the update.
                    if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), StringTable.StringLookup.NG7y7jFGA9(16500));
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), UpdateRow, StringTable.StringLookup.NG7y7jFGA9(16500));
                    }
                }
                catch
                {
                }
                // Source_GoodsRow is optional. When it is present, the list is refreshed again and
                // that row is backed up too, under its own tag string.
                if (Source_GoodsRow != null)
                {
                    ((Activity) context).RunOnUiThread(delegate {
                        this.NewAdapter.NotifyDataSetChanged();
                    });
                    try
                    {
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), StringTable.StringLookup.NG7y7jFGA9(16530));
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), Source_GoodsRow, StringTable.StringLookup.NG7y7jFGA9(16530));
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch handles debug check failures, formula errors and any other exception
                // in the steps above. The error is shown with the bill name, and the method still
                // returns UpdateRow.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", StringTable.StringLookup.NG7y7jFGA9(4734), StringTable.StringLookup.NG7y7jFGA9(14184) + this.BillName, true);
            }
            return UpdateRow;
        }

        /// <summary>
        /// Follows the same steps as GoodsList_Updata_Change. The difference is that it reaches the
        /// adapter on each use through GridView1.DataGrid_ListView.Adapter cast to
        /// DataGridView_MultiLine_ItemAdapter, not through NewAdapter. If the list's adapter is of
        /// another type, the cast gives null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DataRow GoodsList_Updata_Change2(Context context, double SumNumber, double Old_Number, DataRow UpdateRow, DataRow Source_GoodsRow)
        {
            try
            {
                int num1;
                if (Global_Variables.IsDebugState)
                {
                    if (string.IsNullOrWhiteSpace(this.D_Qty_ColumnName))
                    {
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4582));
                    }
                    if (!UpdateRow.Table.Columns.Contains(this.D_Qty_ColumnName))
                    {
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4602) + this.D_Qty_ColumnName + StringTable.StringLookup.NG7y7jFGA9(4628));
                    }
                }
                // As in the first method, the table position of UpdateRow must match the item
                // position in the grid's adapter.
                int index = this.D_DataTable.Rows.IndexOf(UpdateRow);
                // The quantity is written to the row and then copied into the adapter item's
                // SourceRow, so both hold the same value.
                UpdateRow[this.D_Qty_ColumnName] = SumNumber;
                ((GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[this.D_Qty_ColumnName] = UpdateRow[this.D_Qty_ColumnName];
                // The one-row scratch table keeps formula evaluation limited to this line's
                // values.
                DataTable dataTable = this.D_DataTable.Clone();
                DataRow row = dataTable.NewRow();
                for (num1 = 0; num1 < this.D_DataTable.Columns.Count; num1++)
                {
                    row[num1] = UpdateRow[num1];
                }
                dataTable.Rows.Add(row);
                // FormulaList is shared with the first method, so whichever method runs first
                // builds the list for both.
                if (this.FormulaList.Count == 0)
                {
                    num1 = 0;
                    while (num1 < this.D_CtrlRows.Length)
                    {
                        string str = this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4470)].ToString();
                        string str2 = this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4634)].ToString();
                        if (!this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4654)].ToString().Equals(""))
                        {
                            string[] item = new string[] { str, str2, this.D_CtrlRows[num1][StringTable.StringLookup.NG7y7jFGA9(4654)].ToString() };
                            this.FormulaList.Add(item);
                        }
                        num1++;
                    }
                }
                if (this.checkHandler != null)
                {
                    this.checkHandler.GoodsList_Update_FormulaList_before(context, this.BillName, ref UpdateRow, ref row, ref Source_GoodsRow);
                }
                // Results are written to the scratch row, UpdateRow and the grid adapter item in
                // that order, so later formulas see earlier results.
                for (num1 = 0; num1 < this.FormulaList.Count; num1++)
                {
                    string[] strArray2 = this.FormulaList[num1];
                    try
                    {
                        object obj2 = dataTable.Compute(strArray2[2].ToString(), "");
                        row[strArray2[0]] = obj2;
                        UpdateRow[strArray2[0]] = obj2;
                        ((GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter) as DataGridView_MultiLine_ItemAdapter)[index].SourceRow[strArray2[0]] = obj2;
                        continue;
                    }
                    catch (Exception exception)
                    {
                        throw new Exception(StringTable.StringLookup.NG7y7jFGA9(4678) + strArray2[0] + StringTable.StringLookup.NG7y7jFGA9(4690) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4700) + strArray2[1] + StringTable.StringLookup.NG7y7jFGA9(4628) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4712) + strArray2[2] + StringTable.StringLookup.NG7y7jFGA9(4628) + Environment.NewLine + StringTable.StringLookup.NG7y7jFGA9(4724) + exception.Message, exception);
                    }
                }
                // The scratch table is disposed once all formulas have succeeded.
                dataTable.Dispose();
                if (this.checkHandler != null)
                {
                    this.checkHandler.GoodsList_Update_FormulaList_after(context, this.BillName, ref UpdateRow, ref Source_GoodsRow);
                }
                ((Activity) context).RunOnUiThread(delegate {
                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                });
                try
                {
                    // The stored copy is deleted and then saved again, keyed by PDA_RowNum;
                    // exceptions here are caught and ignored.
                    if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), StringTable.StringLookup.NG7y7jFGA9(16500));
                        Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(UpdateRow[Global_Variables.CommonVariable.PDA_RowNum]), UpdateRow, StringTable.StringLookup.NG7y7jFGA9(16500));
                    }
                }
                catch
                {
                }
                // The optional source row is refreshed and backed up only when it is present.
                if (Source_GoodsRow != null)
                {
                    ((Activity) context).RunOnUiThread(delegate {
                        (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    });
                    try
                    {
                        if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Delete(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), StringTable.StringLookup.NG7y7jFGA9(16530));
                            Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save(this, this.D_TableName_CE, Convert.ToInt32(Source_GoodsRow[Global_Variables.CommonVariable.PDA_RowNum]), Source_GoodsRow, StringTable.StringLookup.NG7y7jFGA9(16530));
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are reported the same way as in the first method, and the possibly partly
                // updated UpdateRow is still returned.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", StringTable.StringLookup.NG7y7jFGA9(4734), StringTable.StringLookup.NG7y7jFGA9(14184) + this.BillName, true);
            }
            return UpdateRow;
        }

        /// <summary>
        /// Builds a filter from every control flagged by its control row's boolean field, adds
        /// other_Filer, and returns the first row of D_DataTable that matches. It returns null when
        /// the filter is empty, when no row matches, or when an error occurs; errors are also shown
        /// through MessgeError. Subclasses can override it.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual DataRow FindGoodsList(string other_Filer = "")
        {
            try
            {
                string str = "";
                // Controls are visited in D_CtrlList order. The first clause starts with a leading
                // piece, and each later clause is prefixed with a joining piece.
                for (int i = 0; i < this.D_CtrlList.Count; i++)
                {
                    CtrlMessage message = this.D_CtrlList[i];
                    if (Convert.ToBoolean(message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(12226)]))
                    {
                        string str2 = message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(11554)].ToString();
                        // The value is normally the control's trimmed ShowText. For the two
                        // control types checked below, the control's ReturnID is used.
                        string str3 = message.ShowText.Trim();
                        if ((message.CtrlType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7462).ToUpper()) || (message.CtrlType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(11582).ToUpper()))
                        {
                            str3 = message.ReturnID.Trim();
                        }
                        // For this first group of data types, an empty value does not skip the
                        // control; it produces a clause of its own.
                        if ((message.DataType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7588).ToUpper()) || (message.DataType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(7572).ToUpper()))
                        {
                            if ((str3 == null) || (str3.Trim() == ""))
                            {
                                bool flag = false;
                                // Whether the empty-value clause includes the control row's other
                                // field depends on that field being non-empty and numeric.
                                if ((str2 != "") && Global_Variables.FunctionSet.IsNumberic(str2))
                                {
                                    flag = true;
                                }
                                if (flag)
                                {
                                    if (str == "")
                                    {
                                        str = StringTable.StringLookup.NG7y7jFGA9(12238) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(802) + str2 + StringTable.StringLookup.NG7y7jFGA9(12248) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12262);
                                    }
                                    else
                                    {
                                        str = str + StringTable.StringLookup.NG7y7jFGA9(12286) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(802) + str2 + StringTable.StringLookup.NG7y7jFGA9(12248) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12262);
                                    }
                                }
                                else if (str == "")
                                {
                                    str = StringTable.StringLookup.NG7y7jFGA9(8226) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12304);
                                }
                                else
                                {
                                    str = str + StringTable.StringLookup.NG7y7jFGA9(12328) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12344);
                                }
                            }
                            else if (str == "")
                            {
                                // A non-empty value in this group is joined to the column name
                                // with no surrounding pieces.
                                str = StringTable.StringLookup.NG7y7jFGA9(8226) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(802) + str3;
                            }
                            else
                            {
                                str = str + StringTable.StringLookup.NG7y7jFGA9(12328) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(802) + str3;
                            }
                        }
                        else if ((message.DataType.ToUpper() == StringTable.StringLookup.NG7y7jFGA9(11784).ToUpper()) && (this.D_DataTable.Columns[message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString()].DataType.ToString() == StringTable.StringLookup.NG7y7jFGA9(12366)))
                        {
                            if (str == "")
                            {
                                if ((str3 == null) || (str3.Trim() == ""))
                                {
                                    str = str + StringTable.StringLookup.NG7y7jFGA9(8226) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12344);
                                }
                                else
                                {
                                    // A non-empty value here is placed between the two looked-up
                                    // pieces. An empty value gets the same clause form that empty
                                    // values get in the branch above.
                                    str = str + StringTable.StringLookup.NG7y7jFGA9(8226) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(6080) + str3 + StringTable.StringLookup.NG7y7jFGA9(3792);
                                }
                            }
                            else if ((str3 == null) || (str3.Trim() == ""))
                            {
                                str = str + StringTable.StringLookup.NG7y7jFGA9(12328) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12344);
                            }
                            else
                            {
                                str = str + StringTable.StringLookup.NG7y7jFGA9(12328) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(6080) + str3 + StringTable.StringLookup.NG7y7jFGA9(3792);
                            }
                        }
                        else if (str == "")
                        {
                            str = StringTable.StringLookup.NG7y7jFGA9(12400) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12420) + str3 + StringTable.StringLookup.NG7y7jFGA9(3792);
                        }
                        else
                        {
                            str = str + StringTable.StringLookup.NG7y7jFGA9(12438) + message.Ctrl_DataRow[StringTable.StringLookup.NG7y7jFGA9(4470)].ToString() + StringTable.StringLookup.NG7y7jFGA9(12420) + str3 + StringTable.StringLookup.NG7y7jFGA9(3792);
                        }
                    }
                }
                // The filter is passed by ref, so User_ChangeClass may rewrite it. Its result is
                // what the steps below use.
                XH_Bill.User_ChangeClass.Bill_FindGoodsList_Filter(null, this.BillName, ref str, true, this.Source_BillName, false, this.Check_Barcode.Checked, this.Ctrl_D_GoodsNumber);
                // other_Filer is used alone when nothing else was built; otherwise it is combined
                // with the existing filter.
                if (other_Filer != "")
                {
                    if (str != "")
                    {
                        str = StringTable.StringLookup.NG7y7jFGA9(16568) + str + StringTable.StringLookup.NG7y7jFGA9(16574) + other_Filer;
                    }
                    else
                    {
                        str = other_Filer;
                    }
                }
                // Select with an empty filter would return every row, so the guard makes an empty
                // filter return null rather than an arbitrary first row.
                if (str != "")
                {
                    DataRow[] rowArray = this.D_DataTable.Select(str);
                    if (rowArray.Length != 0)
                    {
                        // When several rows match, only the first one in Select's result is
                        // returned.
                        return rowArray[0];
                    }
                }
                return null;
            }
            catch (Exception exception)
            {
                // Errors such as a malformed filter expression are shown with the bill name, and
                // null is returned as for no match.
                Global_Variables.FunctionSet.MessgeError(this, exception, "", StringTable.StringLookup.NG7y7jFGA9(12468), StringTable.StringLookup.NG7y7jFGA9(14184) + this.BillName, true);
                return null;
            }
        }
    }
}
