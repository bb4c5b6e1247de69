/*
 * Helper objects for a bill activity: each carries the owning Bill_FZ_Activity plus one captured
 * value (a row, an index, a goods number, a task, a dialog or a combo control) into a callback.
 * The load path runs through AsyncTaskContext: FillTablesFromDatabase replaces the master, detail
 * and size tables, reading local SQLite when IsCheck_IsPDA is set and SQL Server otherwise.
 * ApplyFilledTables then checks the task's ErrorStr, normalises columns, runs the bill
 * post-processing, binds the first master row and fills whichever goods list is active. The row
 * helpers push or reselect a detail row in the grid or the plain list, chosen by
 * Global_Variables.Is_DataGridView. The combo helpers filter combo items and map a pick back to
 * its index in the full item array.
 */
namespace MelriVia
{
    using Android.App;
    using Android.Content;
    using Android.Database;
    using Android.Graphics;
    using Android.OS;
    using Android.Provider;
    using Android.Runtime;
    using Android.Text;
    using Android.Views;
    using Android.Views.InputMethods;
    using Android.Widget;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Linq;
    using FentaRix;
    using XH_Bill;

    public partial class Bill_FZ_Activity : Activity
    {
        private sealed partial class AddRowHolder
        {
            /// <summary>
            /// Appends AddRow to the active goods view, then selects and highlights it. In grid
            /// mode the selected index is Old_Index when it is above -1, and otherwise the last
            /// detail row; for example, with 5 rows and Old_Index -1 the selection is 4. In list
            /// mode the last row index is used and Old_Index is ignored. Any exception is caught
            /// and dropped, so a failed insert leaves the view as it was.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void InsertAddedRow()
            {
                try
                {
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        // The row is added to GridView1 against D_DataTable; the false and -1
                        // arguments are passed through unchanged.
                        this.IndexState.Owner.GridView1.Add_SourceDataTable_Row(this.IndexState.Owner.D_DataTable, this.AddRow, false, -1);
                        try
                        {
                            int selectedIndex;
                            // An Old_Index of -1 or below means no earlier position was recorded,
                            // so the fallback is the last row of D_DataTable.
                            if (this.IndexState.Old_Index > -1)
                            {
                                selectedIndex = this.IndexState.Old_Index;
                                this.IndexState.Owner.GridView1.DataGrid_ListView.SetSelection(this.IndexState.Old_Index);
                            }
                            else
                            {
                                selectedIndex = this.IndexState.Owner.D_DataTable.Rows.Count - 1;
                                this.IndexState.Owner.GridView1.DataGrid_ListView.SetSelection(this.IndexState.Owner.D_DataTable.Rows.Count - 1);
                            }
                            // The grid's Highlight_List and its adapter's Highlight_List are both
                            // reset to hold only the selected index. Only the adapter is
                            // invalidated afterwards to redraw the rows.
                            this.IndexState.Owner.GridView1.Highlight_List.Clear();
                            this.IndexState.Owner.GridView1.Highlight_List.Add(selectedIndex);
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.IndexState.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.IndexState.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(selectedIndex);
                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.IndexState.Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                        }
                        catch
                        {
                        }
                    }
                    else
                    {
                        // In list mode the row is wrapped in an unchecked GridViewType and
                        // appended to NewAdapter. The adapter is then reassigned to Goods_ListView
                        // before the change notification.
                        FentaRix.GridViewType item = new FentaRix.GridViewType();
                        item.SourceRow = this.AddRow;
                        item.CheckedValue = false;
                        this.IndexState.Owner.NewAdapter.AddItem(item);
                        this.IndexState.Owner.Goods_ListView.Adapter = this.IndexState.Owner.NewAdapter;
                        this.IndexState.Owner.NewAdapter.NotifyDataSetChanged();
                        try
                        {
                            // This assumes the new row is the last row of D_DataTable. With 3 rows
                            // the selection and highlight both go to index 2.
                            this.IndexState.Owner.Goods_ListView.SetSelection(this.IndexState.Owner.D_DataTable.Rows.Count - 1);
                            this.IndexState.Owner.NewAdapter.Highlight_List.Clear();
                            this.IndexState.Owner.NewAdapter.Highlight_List.Add(this.IndexState.Owner.D_DataTable.Rows.Count - 1);
                            this.IndexState.Owner.NewAdapter.NotifyDataSetInvalidated();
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
        }

        /// <summary>
        /// Shared state for InsertAddedRow: Old_Index is the row to reselect (-1 or below means the
        /// last row), and Owner is the activity whose views are updated.
        /// </summary>
        private sealed class AddRowState
        {
            public int Old_Index;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public AddRowState()
            {
            }
        }

        /// <summary>
        /// Holds a detail row that was changed in list mode; SelectUpdatedRow rebinds NewAdapter
        /// and moves the selection to that row.
        /// </summary>
        private sealed class GoodsListUpdateState
        {
            public System.Data.DataRow UpdateRow;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public GoodsListUpdateState()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void SelectUpdatedRow()
            {
                this.Owner.Goods_ListView.Adapter = this.Owner.NewAdapter;
                this.Owner.NewAdapter.NotifyDataSetChanged();
                try
                {
                    // The position is looked up again in D_DataTable, so it follows the row even
                    // if rows before it were added or removed. If the row is no longer in the
                    // table, IndexOf gives -1 and that value is passed on to the selection and
                    // highlight as it is.
                    int rowIndex = this.Owner.D_DataTable.Rows.IndexOf(this.UpdateRow);
                    this.Owner.Goods_ListView.SetSelection(rowIndex);
                    this.Owner.NewAdapter.Highlight_List.Clear();
                    this.Owner.NewAdapter.Highlight_List.Add(rowIndex);
                    this.Owner.NewAdapter.NotifyDataSetInvalidated();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Grid-mode counterpart of GoodsListUpdateState, working on GridView1 and its multi-line
        /// adapter instead of Goods_ListView.
        /// </summary>
        private sealed class GoodsListUpdateState2
        {
            public System.Data.DataRow UpdateRow;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public GoodsListUpdateState2()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void SelectUpdatedRowInGrid()
            {
                // The outer try covers the cast and the refresh of the grid adapter; the inner try
                // covers the selection. Failures in either are dropped silently.
                try
                {
                    ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    try
                    {
                        // As in list mode, the row is found by reference in D_DataTable. The
                        // grid's Highlight_List and the adapter's Highlight_List are then both set
                        // to that single index.
                        int rowIndex = this.Owner.D_DataTable.Rows.IndexOf(this.UpdateRow);
                        this.Owner.GridView1.DataGrid_ListView.SetSelection(rowIndex);
                        this.Owner.GridView1.Highlight_List.Clear();
                        this.Owner.GridView1.Highlight_List.Add(rowIndex);
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Owner.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(rowIndex);
                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)this.Owner.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                    }
                    catch
                    {
                    }
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Captures a goods number so Goods_SelectMessage can be called later for it. Both methods
        /// make the identical call.
        /// </summary>
        private sealed class GoodsNumberQuery
        {
            public string GoodsNumber;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public GoodsNumberQuery()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string GetGoodsMessage()
            {
                // Passes false, two empty strings and the captured goods number, and returns the
                // owner's message string unchanged.
                return this.Owner.Goods_SelectMessage(this.Owner, false, "", "", this.GoodsNumber);
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal string GetGoodsMessageAlt()
            {
                return this.Owner.Goods_SelectMessage(this.Owner, false, "", "", this.GoodsNumber);
            }
        }

        /// <summary>
        /// Binds a progress dialog to the owner so Select_DoubleGoods_Add can be run later with
        /// that dialog.
        /// </summary>
        private sealed class DataTableSelectContext
        {
            public FentaRix.User_ProgressBarDialog NewShowDialog;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public DataTableSelectContext()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void AddDoubleGoods()
            {
                this.Owner.Select_DoubleGoods_Add(this.Owner, this.NewShowDialog);
            }
        }

        /// <summary>
        /// Links a Generic_Int_Task to the activity. FillTablesFromDatabase loads the tables, and
        /// ApplyFilledTables consumes them when the task's ErrorStr is empty. The task's context is
        /// passed to every database and message call.
        /// </summary>
        private sealed class AsyncTaskContext
        {
            public FentaRix.Generic_Int_Task _task;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public AsyncTaskContext()
            {
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void FillTablesFromDatabase(object sender, EventArgs args)
            {
                // PDA mode reads from the local SQLite tables named by the *_CE fields. Each query
                // joins looked-up fragments with the table name, a key column and M_Main_ID,
                // formatted by SetSqliteValue for M_ID_ColumnType.
                if (this.Owner.IsCheck_IsPDA)
                {
                    // The master table is keyed by M_ID_ColumnName, the detail table by
                    // D_M_ID_ColumnName and the size table by SizeMIDColumn. All three compare
                    // against the same M_Main_ID.
                    this.Owner.M_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(1050) + this.Owner.M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(1082) + this.Owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false, true);
                    this.Owner.D_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(1050) + this.Owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(1082) + this.Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false, true);
                    this.Owner.SizeColor_Privilege.GoodsSize_Table = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(1050) + this.Owner.SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(1082) + this.Owner.SizeColor_Privilege.SizeMIDColumn + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false, true);
                }
                else
                {
                    // extraSql is filled by reference by Bill_Select_SqlStr and is not read again
                    // in this method.
                    string extraSql = "";
                    // The bill-specific base query comes first. When it is null or empty, the
                    // query stored in M_SqlRow under a looked-up column name is used instead.
                    string masterSql = XH_Bill.User_ChangeClass.Bill_Select_SqlStr(this._task.context, false, this.Owner.BillName, "", this.Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(2456)].ToString().Trim(), "", true, null, ref extraSql, true);
                    // Null is turned into an empty string so that the single empty check below
                    // covers both cases.
                    if (masterSql == null)
                    {
                        masterSql = "";
                    }
                    if (masterSql == "")
                    {
                        masterSql = this.Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(2456)].ToString().Trim();
                    }
                    // Same fallback for the detail query: a null or empty result from
                    // Bill_Select_SqlStr_D falls back to the stored text in D_SqlRow.
                    string detailSql = XH_Bill.User_ChangeClass.Bill_Select_SqlStr_D(this._task.context, false, this.Owner.BillName, "", this.Owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(2456)].ToString().Trim(), this.Owner.M_Main_ID);
                    if (detailSql == null)
                    {
                        detailSql = "";
                    }
                    if (detailSql == "")
                    {
                        detailSql = this.Owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(2456)].ToString().Trim();
                    }
                    // The size query falls back to SizeColor_Privilege.GoodsSize_SelectSql when
                    // the bill-specific version comes back null or empty.
                    string sizeSql = XH_Bill.User_ChangeClass.Bill_Select_SqlStr_D_D(this._task.context, false, this.Owner.BillName, "", this.Owner.SizeColor_Privilege.GoodsSize_SelectSql, this.Owner.M_Main_ID);
                    if (sizeSql == null)
                    {
                        sizeSql = "";
                    }
                    if (sizeSql == "")
                    {
                        sizeSql = this.Owner.SizeColor_Privilege.GoodsSize_SelectSql;
                    }
                    // On the server path each base query is wrapped in looked-up fragments and
                    // filtered on its key column. The key value is still formatted with
                    // SetSqliteValue, and the results replace the owner's three tables.
                    this.Owner.M_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this._task.context, null, LookupStrings.StringLookup.NG7y7jFGA9(1102) + masterSql + LookupStrings.StringLookup.NG7y7jFGA9(1138) + this.Owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false);
                    this.Owner.D_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this._task.context, null, LookupStrings.StringLookup.NG7y7jFGA9(1102) + detailSql + LookupStrings.StringLookup.NG7y7jFGA9(1138) + this.Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false);
                    this.Owner.SizeColor_Privilege.GoodsSize_Table = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this._task.context, null, LookupStrings.StringLookup.NG7y7jFGA9(1102) + sizeSql + LookupStrings.StringLookup.NG7y7jFGA9(1138) + this.Owner.SizeColor_Privilege.SizeMIDColumn + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(this.Owner.M_Main_ID, this.Owner.M_ID_ColumnType), true, "", 60, false);
                }
            }

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void ApplyFilledTables(object sender, EventArgs args)
            {
                // An empty ErrorStr means the fill step finished; any other value is shown through
                // MessgeError and no tables are applied.
                if (this._task.ErrorStr == "")
                {
                    try
                    {
                        // A PDA_RowNum column brought in by the fill is removed from the size
                        // table. The detail table, by contrast, gets one added below.
                        if (this.Owner.SizeColor_Privilege.GoodsSize_Table.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                        {
                            this.Owner.SizeColor_Privilege.GoodsSize_Table.Columns.Remove(FentaRix.Global_Variables.CommonVariable.PDA_RowNum);
                        }
                        // M_GuidColumns and D_GuidColumns list columns split by a looked-up
                        // separator. Each listed column that exists and whose type name matches a
                        // looked-up name (case-insensitive) is switched to string. Names not found
                        // in the table are skipped.
                        if (!string.IsNullOrWhiteSpace(this.Owner.M_GuidColumns) || !string.IsNullOrWhiteSpace(this.Owner.D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(this.Owner.M_GuidColumns))
                            {
                                string[] guidColumns = this.Owner.M_GuidColumns.Split(new string[] { LookupStrings.StringLookup.NG7y7jFGA9(1274) }, StringSplitOptions.None);
                                // Clone copies only the schema. DataColumn.DataType cannot be
                                // changed once a column holds data, so types are changed on the
                                // empty clone and the rows are copied in afterwards.
                                DataTable masterCopy = this.Owner.M_DataTable.Clone();
                                bool masterChanged = false;
                                foreach (string columnName in guidColumns)
                                {
                                    if (masterCopy.Columns.Contains(columnName))
                                    {
                                        DataColumn column = masterCopy.Columns[columnName];
                                        if (column.DataType.Name.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(2502).ToUpper())
                                        {
                                            masterChanged = true;
                                            column.DataType = typeof(string);
                                        }
                                    }
                                }
                                // The table is rebuilt only if at least one column type was
                                // changed; otherwise the original master table object is kept.
                                if (masterChanged)
                                {
                                    foreach (DataRow row in this.Owner.M_DataTable.Rows)
                                    {
                                        // Rows.Add with the ItemArray converts each value into the
                                        // clone's new column types.
                                        masterCopy.Rows.Add(row.ItemArray);
                                    }
                                    this.Owner.M_DataTable = masterCopy;
                                }
                            }
                            // Same type conversion for the detail table, driven by D_GuidColumns.
                            if (!string.IsNullOrWhiteSpace(this.Owner.D_GuidColumns))
                            {
                                string[] detailGuidColumns = this.Owner.D_GuidColumns.Split(new string[] { LookupStrings.StringLookup.NG7y7jFGA9(1274) }, StringSplitOptions.None);
                                DataTable detailCopy = this.Owner.D_DataTable.Clone();
                                bool detailChanged = false;
                                foreach (string detailColumnName in detailGuidColumns)
                                {
                                    if (detailCopy.Columns.Contains(detailColumnName))
                                    {
                                        DataColumn detailColumn = detailCopy.Columns[detailColumnName];
                                        if (detailColumn.DataType.Name.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(2502).ToUpper())
                                        {
                                            detailChanged = true;
                                            detailColumn.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (detailChanged)
                                {
                                    foreach (DataRow detailRow in this.Owner.D_DataTable.Rows)
                                    {
                                        detailCopy.Rows.Add(detailRow.ItemArray);
                                    }
                                    this.Owner.D_DataTable = detailCopy;
                                }
                            }
                        }
                        // Ensures the detail table has an integer PDA_RowNum column; it is filled
                        // with row positions further down.
                        if (!this.Owner.D_DataTable.Columns.Contains(FentaRix.Global_Variables.CommonVariable.PDA_RowNum))
                        {
                            this.Owner.D_DataTable.Columns.Add(FentaRix.Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                        }
                        // Master, detail and size post-processing run in this order. All tables
                        // and control lists are passed by ref, so each step may replace them.
                        XH_Bill.User_ChangeClass.Set_Select_M_Table(this._task.context, this.Owner.IsCheck_IsPDA, this.Owner.BillName, ref this.Owner.M_DataTable, ref this.Owner.D_DataTable, ref this.Owner.M_CtrlList, ref this.Owner.D_CtrlList, false);
                        XH_Bill.User_ChangeClass.Set_Select_D_Table(this._task.context, this.Owner.IsCheck_IsPDA, this.Owner.BillName, ref this.Owner.M_DataTable, ref this.Owner.D_DataTable, ref this.Owner.M_CtrlList, ref this.Owner.D_CtrlList, false, this.Owner.M_Main_ID);
                        XH_Bill.User_ChangeClass.Set_Select_D_Table_Detail(this._task.context, this.Owner.IsCheck_IsPDA, this.Owner.BillName, ref this.Owner.M_DataTable, ref this.Owner.D_DataTable, ref this.Owner.SizeColor_Privilege.GoodsSize_Table, ref this.Owner.M_CtrlList, ref this.Owner.D_CtrlList, false);
                        // This reads the first master row. If the master table is empty, the
                        // resulting exception is caught by the outer handler and shown as an
                        // error.
                        this.Owner.BindRowToControls(this.Owner.M_DataTable.Rows[0]);
                        // PDA_RowNum is set to each row's position, so with 3 rows the values are
                        // 0, 1 and 2. The same numbering is done in list mode.
                        if (FentaRix.Global_Variables.Is_DataGridView)
                        {
                            for (int rowIndex = 0; rowIndex < this.Owner.D_DataTable.Rows.Count; rowIndex++)
                            {
                                this.Owner.D_DataTable.Rows[rowIndex][FentaRix.Global_Variables.CommonVariable.PDA_RowNum] = rowIndex;
                            }
                            this.Owner.GridView1.Set_SourceDataTable(this.Owner.D_DataTable, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            // List mode clears NewAdapter.GoodsList and GoodsListView, then adds
                            // one unchecked GridViewType per detail row.
                            this.Owner.NewAdapter.GoodsList.Clear();
                            this.Owner.GoodsListView.Clear();
                            for (int index = 0; index < this.Owner.D_DataTable.Rows.Count; index++)
                            {
                                this.Owner.D_DataTable.Rows[index][FentaRix.Global_Variables.CommonVariable.PDA_RowNum] = index;
                                FentaRix.GridViewType item = new FentaRix.GridViewType();
                                item.SourceRow = this.Owner.D_DataTable.Rows[index];
                                item.CheckedValue = false;
                                this.Owner.NewAdapter.AddItem(item);
                            }
                            this.Owner.NewAdapter.NotifyDataSetChanged();
                        }
                        // DataTable.Copy takes both structure and data, so D_DataTable_old is a
                        // separate snapshot of the loaded detail rows.
                        this.Owner.D_DataTable_old = this.Owner.D_DataTable.Copy();
                        // The goods label is built as the row count, a looked-up separator, the
                        // sum of D_Qty_ColumnName, the separator again, and the sum of a column
                        // whose name is stored in M_SqlRow. For example, with 3 rows the text
                        // starts with "3".
                        TextView numTextView = this.Owner.GoodsNumTextView;
                        string[] parts = new string[5];
                        int rowCount = this.Owner.D_DataTable.Rows.Count;
                        parts[0] = rowCount.ToString();
                        parts[1] = LookupStrings.StringLookup.NG7y7jFGA9(2514);
                        parts[2] = this.Owner.GoodsSumValue(this.Owner.D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520));
                        parts[3] = LookupStrings.StringLookup.NG7y7jFGA9(2514);
                        parts[4] = this.Owner.GoodsSumValue(this.Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));
                        numTextView.Text = string.Concat(parts);
                        try
                        {
                            // When Temporary_Change_BackUp is set, three statements run against
                            // the local *_CE tables, the extension's Bill_TemporaryDel_Last runs
                            // if one exists, and the size and detail tables are saved again. Any
                            // failure in this block is dropped.
                            if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                            {
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.Owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.Owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);
                                FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this._task.context, FentaRix.ConnectionType.Default, LookupStrings.StringLookup.NG7y7jFGA9(8914) + this.Owner.SizeColor_Privilege.SizeTableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);
                                if (this.Owner.billExtension != null)
                                {
                                    this.Owner.billExtension.Bill_TemporaryDel_Last(this._task.context, this.Owner.BillName, false);
                                }
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_ALLSave(this._task.context, this.Owner.SizeColor_Privilege.SizeTableName_CE, this.Owner.SizeColor_Privilege.GoodsSize_Table, this.Owner.M_Main_ID, this.Owner.IsCheck_IsPDA);
                                FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_ALLSave(this._task.context, this.Owner.D_TableName_CE, this.Owner.D_DataTable, this.Owner.M_Main_ID, this.Owner.IsCheck_IsPDA);
                            }
                        }
                        catch
                        {
                        }
                        // The extension hooks run after binding, first Chnage_Bill_SelecAfter and
                        // then Chnage_Bill_CtrlIsEdit. Each error is rewrapped with a looked-up
                        // prefix, keeping the original as the inner exception, and shown by the
                        // outer catch.
                        if (this.Owner.billExtension != null)
                        {
                            try
                            {
                                this.Owner.billExtension.Chnage_Bill_SelecAfter(this._task.context, this.Owner.BillName, ref this.Owner.M_CtrlList, ref this.Owner.D_CtrlList, this.Owner.M_DataTable.Rows[0]);
                            }
                            catch (Exception selectAfterError)
                            {
                                throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(17042) + selectAfterError.Message, selectAfterError);
                            }
                        }
                        if (this.Owner.billExtension != null)
                        {
                            try
                            {
                                this.Owner.billExtension.Chnage_Bill_CtrlIsEdit(this._task.context, this.Owner.BillName, ref this.Owner.M_CtrlList, this.Owner.M_DataTable.Rows[0]);
                            }
                            catch (Exception ctrlIsEditError)
                            {
                                throw new Exception(LookupStrings.StringLookup.NG7y7jFGA9(18992) + ctrlIsEditError.Message, ctrlIsEditError);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Every failure after the fill is reported here, passing BillName, or an
                        // empty string when it is null.
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this._task.context, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(12892), this.Owner.BillName ?? "", true);
                    }
                }
                else
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this._task.context, null, this._task.ErrorStr, LookupStrings.StringLookup.NG7y7jFGA9(12990), this.Owner.BillName ?? "", true);
                }
            }
        }

        /// <summary>
        /// Search dialog for a combo control: Dialog_Text holds the filter text, Dialog_ListView
        /// shows the matches, and ShowList is the dialog closed after a pick.
        /// </summary>
        private sealed class ComboDropdownDialog
        {
            public EditText Dialog_Text;
            public ListView Dialog_ListView;
            public FentaRix.User_Dialog ShowList;
            public Bill_FZ_Activity.ComboContext ComboState;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ComboDropdownDialog()
            {
            }

            /// <summary>
            /// Hides the soft keyboard, then lists every ComBox_Items entry whose text contains the
            /// trimmed input. Blank input lists all items. The match is case-sensitive, so with
            /// items "Red", "Dark red" and "Blue", the input "red" keeps only "Dark red". Errors
            /// are dropped.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void FilterItems(object sender, EventArgs args)
            {
                try
                {
                    // The system service is looked up by a looked-up name, and the manager is
                    // disposed right after the keyboard is hidden.
                    InputMethodManager inputManager = (InputMethodManager)this.ComboState.Owner.GetSystemService(LookupStrings.StringLookup.NG7y7jFGA9(4752));
                    inputManager.HideSoftInputFromWindow(this.Dialog_Text.WindowToken, HideSoftInputFlags.None);
                    inputManager.Dispose();
                    List<string> matches = new List<string>();
                    List<FentaRix.ComBoxItemData> itemDataList;
                    FentaRix.ComboxItemAdapter adapter;
                    for (int index = 0; index < this.ComboState._Ctrl.ComBox_Items.Length; index++)
                    {
                        if (this.Dialog_Text.Text.Trim() != "")
                        {
                            if (this.ComboState._Ctrl.ComBox_Items[index].ToString().Contains(this.Dialog_Text.Text.Trim()))
                            {
                                matches.Add(this.ComboState._Ctrl.ComBox_Items[index].ToString());
                            }
                        }
                        else
                        {
                            matches.Add(this.ComboState._Ctrl.ComBox_Items[index].ToString());
                        }
                    }
                    itemDataList = new List<FentaRix.ComBoxItemData>();
                    for (int n = 0; n < matches.Count; n++)
                    {
                        FentaRix.ComBoxItemData itemData = new FentaRix.ComBoxItemData();
                        // ItemText and TagString both hold the item's string; SelectItem matches
                        // on ItemText.
                        itemData.ItemText = matches[n].ToString();
                        itemData.TagString = matches[n].ToString();
                        itemDataList.Add(itemData);
                    }
                    adapter = new FentaRix.ComboxItemAdapter(this.ComboState.Owner, itemDataList);
                    // The adapter's default text size is increased by the global System_TextSize.
                    adapter.Text_Size = adapter.Text_Size + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    this.Dialog_ListView.Adapter = adapter;
                    // With no matches the list is cleared and a short toast is shown instead of an
                    // empty adapter.
                    if (matches.Count == 0)
                    {
                        this.Dialog_ListView.Adapter = null;
                        Toast.MakeText(this.ComboState.Owner, LookupStrings.StringLookup.NG7y7jFGA9(19068), ToastLength.Short).Show();
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// The clicked position refers to the filtered list, so the item's text is searched for
            /// in the full ComBox_Items. The first equal entry gives the index, and 0 is used if
            /// none matches. For example, with items A, B, C and the filter showing only C,
            /// position 0 becomes index 2. The dialog is dismissed even when an error occurs.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void SelectItem(object sender, AdapterView.ItemClickEventArgs args)
            {
                try
                {
                    int itemIndex = 0;
                    FentaRix.ComBoxItemData selectedItem = ((FentaRix.ComboxItemAdapter) this.Dialog_ListView.Adapter)[args.Position];
                    AdapterView.ItemClickEventArgs clickArgs;
                    for (int index = 0; index < this.ComboState._Ctrl.ComBox_Items.Length; index++)
                    {
                        if (this.ComboState._Ctrl.ComBox_Items[index].ToString() == selectedItem.ItemText)
                        {
                            itemIndex = index;
                            break;
                        }
                    }
                    // New click arguments keep the original parent, view and id, and carry only
                    // the remapped position to ComBox_ItemSelected.
                    clickArgs = new AdapterView.ItemClickEventArgs(args.Parent, args.View, itemIndex, args.Id);
                    this.ComboState.Owner.ComBox_ItemSelected(sender, clickArgs);
                }
                catch (Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this.ComboState.Owner, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(19088), this.ComboState.Owner.BillName, true);
                }
                this.ShowList.Dismiss();
            }
        }

        /// <summary>
        /// Pairs the combo's CtrlMessage with the owning activity for the dialog and clear
        /// handlers.
        /// </summary>
        private sealed class ComboContext
        {
            public FentaRix.Struct_Class.CtrlMessage _Ctrl;
            public Bill_FZ_Activity Owner;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ComboContext()
            {
            }
        }

        private sealed partial class ClearTextHandler
        {
            public EditText EditText1;
            public Bill_FZ_Activity.ComboContext ComboContext;

            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            public ClearTextHandler()
            {
            }

            /// <summary>
            /// Empties the control's ShowText and copies it into EditText1. The assignment is
            /// skipped when the box already holds the same text.
            /// </summary>
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            internal void ClearShowText(object sender, EventArgs args)
            {
                this.ComboContext._Ctrl.ShowText = "";
                if (this.EditText1.Text != this.ComboContext._Ctrl.ShowText)
                {
                    this.EditText1.Text = this.ComboContext._Ctrl.ShowText;
                }
            }
        }
    }
}
