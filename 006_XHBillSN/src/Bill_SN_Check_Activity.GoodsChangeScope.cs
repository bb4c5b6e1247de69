/*
 * Nested helper objects each hold the few values one callback needs and act on the shared activity
 * through its fields. After a scan, the two quantity updaters add the new scanned amount to a
 * source detail row and push the change to whichever list view is in use. LoadTaskState works in
 * two steps on the same task. LoadSourceData fills the master, source-detail and serial-number
 * tables. ApplyLoadedData runs afterwards, reshapes those tables, binds them to the views, backs
 * them up and calls the bill hooks. The combo and date helpers share a ClickContext that pairs a
 * control descriptor with the activity.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity
    {
        //对账扫描添加(参数两个引用到的4个数据行，三个差异数量)
        private sealed partial class GoodsChangeScope
        {
            /// <summary>
            /// Finds the row's position in D_DataTable_Source and applies new = current + SumNumber
            /// - Old_Number, so an earlier count for the same scan is swapped out rather than added
            /// twice. For example, current 5, SumNumber 3 and Old_Number 1 give 7. The position is
            /// reused as an index into NewAdapter_Source, which only lines up because
            /// ApplyLoadedData adds one adapter item per source row, in row order.
            /// </summary>
            internal void UpdateSourceQuantity()
            {
                int Source_Index = Activity.D_DataTable_Source.Rows.IndexOf(Source_GoodsRow);//行号优化，减少长度查询速度
                                                                                              //验单量增加
                Source_GoodsRow[Activity.D_Qty_ColumnName] = Convert.ToDouble(Source_GoodsRow[Activity.D_Qty_ColumnName]) + Convert.ToDouble(SumNumber) - Old_Number;
                // Writes the new quantity through the adapter item's row at the same index, so the
                // list shows it once the adapter is notified below.
                Activity.NewAdapter_Source[Source_Index].SourceRow[Activity.D_Qty_ColumnName] = Source_GoodsRow[Activity.D_Qty_ColumnName];
                Activity.NewAdapter_Source.NotifyDataSetChanged();
            }
        }

        //Datagridview对账扫描添加(参数两个引用到的4个数据行，三个差异数量)
        private sealed class GoodsChangeScope2
        {
            /// <summary>
            /// Row in the scanned table D_DataTable that was just added or changed; its position
            /// there decides which grid line is selected and highlighted.
            /// </summary>
            public DataRow UpdateRow;
            /// <summary>
            /// Matching row in D_DataTable_Source whose checked quantity is adjusted.
            /// </summary>
            public DataRow Source_GoodsRow;
            public double SumNumber;
            /// <summary>
            /// Amount already counted for this scan, taken back out before SumNumber is added.
            /// </summary>
            public double Old_Number;
            public Bill_SN_Check_Activity Activity;

            //行的选中也有按下、未按下、选中3种状态
            internal void RefreshGridSelection()
            {
                // Both try blocks swallow every exception, so a grid refresh or selection failure
                // never stops the scan that triggered it.
                try
                {
                    ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();
                    try
                    {
                        // IndexOf returns the row's current position, so the highlight follows the
                        // row even if rows have been reordered since it was added.
                        int UpdateRow_Index = Activity.D_DataTable.Rows.IndexOf(UpdateRow);//用行号而不用行的原因为后期行重新排序时，行可能会有变化
                        Activity.GridView1.DataGrid_ListView.SetSelection(UpdateRow_Index);
                        // The grid's highlight list and the adapter's highlight list are both
                        // cleared and given this single index, so only the updated row stays
                        // marked.
                        Activity.GridView1.Highlight_List.Clear();
                        Activity.GridView1.Highlight_List.Add(UpdateRow_Index);
                        ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(UpdateRow_Index);
                        ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                    }
                    catch { }
                }
                catch { }
            }

            /// <summary>
            /// Same quantity formula as the list-adapter version, used when grid views are active.
            /// The result goes through the adapter of GridView1_Old, which ApplyLoadedData binds to
            /// D_DataTable_Source. The row index found there is therefore also taken as the adapter
            /// position.
            /// </summary>
            internal void UpdateSourceQuantity()
            {
                int Source_Index = Activity.D_DataTable_Source.Rows.IndexOf(Source_GoodsRow);//行号优化，减少长度查询速度
                                                                                              //验单量增加
                Source_GoodsRow[Activity.D_Qty_ColumnName] = Convert.ToDouble(Source_GoodsRow[Activity.D_Qty_ColumnName]) + Convert.ToDouble(SumNumber) - Old_Number;
                ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1_Old.DataGrid_ListView.Adapter)[Source_Index].SourceRow[Activity.D_Qty_ColumnName] = Source_GoodsRow[Activity.D_Qty_ColumnName];
                ((DataGridView_MultiLine_ItemAdapter)Activity.GridView1_Old.DataGrid_ListView.Adapter).NotifyDataSetChanged();
            }
        }

        //参数1：文字没有改变，扫描或者手输数据后执行
        private sealed class GoodsMessageState
        {
            /// <summary>
            /// Code scanned or typed in, passed as the last argument of the goods lookup.
            /// </summary>
            public string GoodsNumber;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Returns whatever text Goods_SelectMessage produces for GoodsNumber, with false and
            /// two empty strings for its other arguments.
            /// </summary>
            internal string ReadGoodsMessage()
            {
                return Activity.Goods_SelectMessage(Activity, false, "", "", GoodsNumber);
            }

            /// <summary>
            /// Makes the same Goods_SelectMessage call with the same arguments as ReadGoodsMessage.
            /// </summary>
            internal string ReadGoodsMessageAlt()
            {
                return Activity.Goods_SelectMessage(Activity, false, "", "", GoodsNumber);
            }
        }

        //重载选择商品行后事件(新增或修改时执行,通过表格选择行后的事件)
        private sealed class DoubleGoodsState
        {
            /// <summary>
            /// Progress dialog handed on to Select_DoubleGoods_Add.
            /// </summary>
            public User_ProgressBarDialog NewShowDialog;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Passes the activity and the stored dialog to the activity's Select_DoubleGoods_Add.
            /// </summary>
            internal void AddDoubleGoods()
            {
                Activity.Select_DoubleGoods_Add(Activity, NewShowDialog);
            }
        }

        //加载引用单据的主表、明细表及序列号表
        private sealed class LoadTaskState
        {
            /// <summary>
            /// Task that supplies the context used for every query and carries ErrorStr, which
            /// ApplyLoadedData checks before using any loaded table.
            /// </summary>
            public Generic_Int_Task _task;
            public Bill_SN_Check_Activity Activity;

            /// <summary>
            /// Must run before ApplyLoadedData, which reads the tables filled here. On a PDA each
            /// table is read from local SQLite by its table name, filtered on the id column equal
            /// to M_Main_ID. SetSqliteValue formats M_Main_ID according to M_ID_ColumnType.
            /// </summary>
            internal void LoadSourceData(object sender, EventArgs e)
            {
                if (Activity.IsCheck_IsPDA)
                {
                    Activity.M_DataTable = FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(438) + Activity.M_TableName_CE + ResourceStrings.ReadStoredString(470) + Activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), true, "", 60, false, true);
                    Activity.D_DataTable_Source = FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(438) + Activity.D_TableName_CE + ResourceStrings.ReadStoredString(470) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), true, "", 60, false, true);
                    // The serial-number table is loaded only for SN_Type 1 with a non-empty table
                    // name. Otherwise SN_Table_Check keeps whatever value it already had.
                    if (Activity.SN_Privilege.SN_Type == 1 && Activity.SN_Privilege.SN_TableName_CE != "")
                    {
                        Activity.SN_Privilege.SN_Table_Check = FunctionSet.ExecuteFill(_task.context, ResourceStrings.ReadStoredString(438) + Activity.SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(470) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), null, true, false);
                    }
                }
                else
                {
                    // Outside the PDA path each query comes from User_ChangeClass first. If that
                    // returns null or an empty string, the SQL text stored in the bill's SQL row
                    // is used instead, trimmed.
                    string OutStr = "";
                    string M_SelectSql = User_ChangeClass.Bill_Select_SqlStr(_task.context, true, Activity.BillName, "", Activity.M_SqlRow[ResourceStrings.ReadStoredString(2734)].ToString().Trim(), "", true, null, ref OutStr, true);
                    // A null result is turned into an empty string first, so the single empty
                    // check below covers both cases. For example, a null from Bill_Select_SqlStr
                    // ends up as the trimmed text stored in M_SqlRow.
                    if (M_SelectSql == null)
                    {
                        M_SelectSql = "";
                    }
                    if (M_SelectSql == "")
                    {
                        M_SelectSql = Activity.M_SqlRow[ResourceStrings.ReadStoredString(2734)].ToString().Trim();
                    }
                    string D_SelectSql = User_ChangeClass.Bill_Select_SqlStr_D(_task.context, true, Activity.BillName, "", Activity.D_SqlRow[ResourceStrings.ReadStoredString(2734)].ToString().Trim(), Activity.M_Main_ID);
                    if (D_SelectSql == null)
                    {
                        D_SelectSql = "";
                    }
                    if (D_SelectSql == "")
                    {
                        D_SelectSql = Activity.D_SqlRow[ResourceStrings.ReadStoredString(2734)].ToString().Trim();
                    }
                    // The serial-number query falls back to SN_Privilege.SN_SelectSql itself, in
                    // the same way as the master and detail queries.
                    string SN_SelectSql = User_ChangeClass.Bill_Select_SqlStr_D_D(_task.context, true, Activity.BillName, "", Activity.SN_Privilege.SN_SelectSql, Activity.M_Main_ID);
                    if (SN_SelectSql == null)
                    {
                        SN_SelectSql = "";
                    }
                    if (SN_SelectSql == "")
                    {
                        SN_SelectSql = Activity.SN_Privilege.SN_SelectSql;
                    }
                    // Master and detail are read through SqlServer_ExecuteFill. The chosen SQL is
                    // wrapped between stored string pieces and filtered on the id column, with
                    // M_Main_ID formatted by SetSqliteValue.
                    Activity.M_DataTable = FunctionSet.SqlServer_ExecuteFill(_task.context, null, ResourceStrings.ReadStoredString(498) + M_SelectSql + ResourceStrings.ReadStoredString(534) + Activity.M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), true, "", 60, false);
                    Activity.D_DataTable_Source = FunctionSet.SqlServer_ExecuteFill(_task.context, null, ResourceStrings.ReadStoredString(498) + D_SelectSql + ResourceStrings.ReadStoredString(534) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), true, "", 60, false);
                    // The serial-number table is filled only for SN_Type 1 when the select SQL is
                    // non-empty, and it is built from different stored pieces than the master and
                    // detail queries.
                    if (Activity.SN_Privilege.SN_Type == 1 && Activity.SN_Privilege.SN_SelectSql != "")
                    {
                        Activity.SN_Privilege.SN_Table_Check = FunctionSet.ExecuteFill(_task.context, ResourceStrings.ReadStoredString(6192) + SN_SelectSql + ResourceStrings.ReadStoredString(20208) + Activity.D_M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + FunctionSet.SetSqliteValue(Activity.M_Main_ID, Activity.M_ID_ColumnType), null, true, false);
                    }
                }
            }

            /// <summary>
            /// Runs after LoadSourceData, and only if the task recorded no error; otherwise
            /// ErrorStr is shown below. Any exception inside the main body, including the rewrapped
            /// hook errors, ends in one MessgeError call with the bill name.
            /// </summary>
            internal void ApplyLoadedData(object sender, EventArgs e)
            {
                if (_task.ErrorStr == "")
                {
                    try
                    {
                        // Reports an error when no serial-number table was loaded. Execution then
                        // carries on to the next step.
                        if (Activity.SN_Privilege.SN_Table_Check == null)
                        {
                            FunctionSet.MessgeError(Activity, null, ResourceStrings.ReadStoredString(20242), "", "", true);
                        }
                        // DataTable.Clone copies only the columns, so SN_Table starts empty with
                        // the same schema as SN_Table_Check.
                        Activity.SN_Privilege.SN_Table = Activity.SN_Privilege.SN_Table_Check.Clone();
                        if (!string.IsNullOrWhiteSpace(Activity.M_GuidColumns) || !string.IsNullOrWhiteSpace(Activity.D_GuidColumns))
                        {
                            //Guid列转为字符串列
                            if (!string.IsNullOrWhiteSpace(Activity.M_GuidColumns))
                            {
                                // Column names are split on a stored separator. Names that do not
                                // exist in the table, including empty entries kept by
                                // StringSplitOptions.None, are skipped by the Contains check.
                                string[] M_Columns = Activity.M_GuidColumns.Split(new string[] { ResourceStrings.ReadStoredString(2780) }, StringSplitOptions.None);
                                // The schema is changed on an empty clone because a DataColumn's
                                // DataType cannot be changed once the table holds rows.
                                DataTable M_Table = Activity.M_DataTable.Clone();
                                bool M_Changed = false;
                                foreach (string ColumnName in M_Columns)
                                {
                                    if (M_Table.Columns.Contains(ColumnName))
                                    {
                                        DataColumn Column = M_Table.Columns[ColumnName];
                                        // Only columns whose type name matches the stored name,
                                        // ignoring case, are switched to string; other listed
                                        // columns keep their type.
                                        if (Column.DataType.Name.ToUpper() == ResourceStrings.ReadStoredString(2786).ToUpper())
                                        {
                                            M_Changed = true;
                                            Column.DataType = typeof(string);
                                        }
                                    }
                                }
                                // Rows are copied and the table replaced only when at least one
                                // column changed type. Adding each ItemArray converts the values
                                // of the changed columns to strings.
                                if (M_Changed)
                                {
                                    foreach (DataRow Row in Activity.M_DataTable.Rows)
                                    {
                                        M_Table.Rows.Add(Row.ItemArray);
                                    }
                                    Activity.M_DataTable = M_Table;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(Activity.D_GuidColumns))
                            {
                                string[] D_Columns = Activity.D_GuidColumns.Split(new string[] { ResourceStrings.ReadStoredString(2780) }, StringSplitOptions.None);
                                // Same schema swap and row copy as for the master table, this time
                                // on the source detail table.
                                DataTable D_Table = Activity.D_DataTable_Source.Clone();
                                bool D_Changed = false;
                                foreach (string ColumnName in D_Columns)
                                {
                                    if (D_Table.Columns.Contains(ColumnName))
                                    {
                                        DataColumn Column = D_Table.Columns[ColumnName];
                                        if (Column.DataType.Name.ToUpper() == ResourceStrings.ReadStoredString(2786).ToUpper())
                                        {
                                            D_Changed = true;
                                            Column.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (D_Changed)
                                {
                                    foreach (DataRow Row in Activity.D_DataTable_Source.Rows)
                                    {
                                        D_Table.Rows.Add(Row.ItemArray);
                                    }
                                    Activity.D_DataTable_Source = D_Table;
                                }
                            }
                        }
                        // The tables and control lists are passed by ref, so these
                        // User_ChangeClass calls may replace any of them. Later steps read the
                        // fields again afterwards.
                        User_ChangeClass.Set_Select_M_Table(_task.context, Activity.IsCheck_IsPDA, Activity.BillName, ref Activity.M_DataTable, ref Activity.D_DataTable_Source, ref Activity.M_CtrlList, ref Activity.D_CtrlList, true);
                        User_ChangeClass.Set_Select_D_Table(_task.context, Activity.IsCheck_IsPDA, Activity.BillName, ref Activity.M_DataTable, ref Activity.D_DataTable_Source, ref Activity.M_CtrlList, ref Activity.D_CtrlList, true, Activity.M_Main_ID);
                        // Fills the form from the first master row, which assumes the master query
                        // returned at least one row.
                        Activity.FillControls(Activity.M_DataTable.Rows[0]);
                        // Adds two helper columns to the source detail table if missing, an int
                        // and a float, plus the PDA_RowNum int column. The loop below fills all
                        // three.
                        if (!Activity.D_DataTable_Source.Columns.Contains(ResourceStrings.ReadStoredString(8750)))
                        {
                            Activity.D_DataTable_Source.Columns.Add(ResourceStrings.ReadStoredString(8750), typeof(int));
                        }
                        if (!Activity.D_DataTable_Source.Columns.Contains(ResourceStrings.ReadStoredString(8784)))
                        {
                            Activity.D_DataTable_Source.Columns.Add(ResourceStrings.ReadStoredString(8784), typeof(float));
                        }
                        if (!Activity.D_DataTable_Source.Columns.Contains(CommonVariable.PDA_RowNum))
                        {
                            Activity.D_DataTable_Source.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                        }
                        //原数量另存，验单量清零
                        for (int i = 0; i < Activity.D_DataTable_Source.Rows.Count; i++)
                        {
                            Activity.D_DataTable_Source.Rows[i][ResourceStrings.ReadStoredString(8784)] = FunctionSet.Double_Round(Activity.D_DataTable_Source.Rows[i][Activity.D_Qty_ColumnName].ToString(), 2);
                            Activity.D_DataTable_Source.Rows[i][Activity.D_Qty_ColumnName] = 0;
                            Activity.D_DataTable_Source.Rows[i][ResourceStrings.ReadStoredString(8750)] = i;
                            Activity.D_DataTable_Source.Rows[i][CommonVariable.PDA_RowNum] = i;
                        }
                        // Schema-only copy, so the scanned table starts empty but has every source
                        // column, including the helpers just added.
                        Activity.D_DataTable = Activity.D_DataTable_Source.Clone();
                        // Grid mode binds the scanned and source tables to two grids. List mode
                        // rebuilds NewAdapter_Source with one unchecked item per source row, in
                        // row order, which is what keeps adapter positions equal to row indices.
                        if (FentaRix.Global_Variables.Is_DataGridView)
                        {
                            Activity.GridView1.Set_SourceDataTable(Activity.D_DataTable, false, "", 0, 0, 0, "", "");
                            Activity.GridView1_Old.Set_SourceDataTable(Activity.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            Activity.NewAdapter_Source.GoodsList.Clear();
                            Activity.DetailGridTypes.Clear();
                            for (int i = 0; i < Activity.D_DataTable_Source.Rows.Count; i++)
                            {
                                GridViewType Item = new GridViewType();
                                Item.SourceRow = Activity.D_DataTable_Source.Rows[i];
                                Item.CheckedValue = false;
                                Activity.NewAdapter_Source.AddItem(Item);
                            }
                            Activity.NewAdapter_Source.NotifyDataSetChanged();
                        }
                        // Runs after the views are bound and also receives SN_Table_Check by ref,
                        // so this call may replace the serial-number table too.
                        User_ChangeClass.Set_Select_D_Table_Detail(_task.context, Activity.IsCheck_IsPDA, Activity.BillName, ref Activity.M_DataTable, ref Activity.D_DataTable_Source, ref Activity.SN_Privilege.SN_Table_Check, ref Activity.M_CtrlList, ref Activity.D_CtrlList, true);
                        //备份数据
                        try
                        {
                            // Only when Temporary_Check_BackUp is set: SQLite statements are run
                            // on the local tables, the last temporary entry is removed through the
                            // handler if there is one, and then the first master row and all
                            // source detail rows are saved. The serial-number table is saved too
                            // for SN_Type 1. Any failure in this block is swallowed, so the hooks
                            // below still run.
                            if (CommonVariable.Temporary_Check_BackUp)
                            {
                                FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(5854) + Activity.M_TableName_CE + ResourceStrings.ReadStoredString(16796), false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(5854) + Activity.D_TableName_CE + ResourceStrings.ReadStoredString(17934), false, 60, false, true);
                                FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(5854) + Activity.D_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
                                if (Activity.billCheckHandler != null)
                                {
                                    Activity.billCheckHandler.Bill_TemporaryDel_Last(_task.context, Activity.BillName, false);
                                }
                                FunctionSet.Temporary_Sqlite_Check_Save_M(_task.context, Activity.M_TableName_CE, Activity.M_DataTable.Rows[0], Activity.M_Main_ID);
                                FunctionSet.Temporary_Sqlite_Check_ALLSave(_task.context, Activity.D_TableName_CE, Activity.D_DataTable_Source, ResourceStrings.ReadStoredString(17974));
                                if (Activity.SN_Privilege.SN_Type == 1)
                                {
                                    FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(5854) + Activity.SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(17934), false, 60, false, true);
                                    FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Default, ResourceStrings.ReadStoredString(5854) + Activity.SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16872), false, 60, false, true);
                                    FunctionSet.Temporary_Sqlite_Check_ALLSave(_task.context, Activity.SN_Privilege.SN_TableName_CE, Activity.SN_Privilege.SN_Table_Check, ResourceStrings.ReadStoredString(17974));
                                }
                            }
                        }
                        catch { }
                        // Both hooks are optional, and the after-selection hook runs before the
                        // edit-state hook. A failure in either is rethrown with a stored prefix in
                        // front of its message, keeping the original as the inner exception, and
                        // is then shown by the outer catch.
                        if (Activity.billCheckHandler != null)
                        {
                            try
                            {
                                Activity.billCheckHandler.Chnage_Bill_SelecAfter(_task.context, Activity.BillName, ref Activity.M_CtrlList, ref Activity.D_CtrlList, Activity.M_DataTable.Rows[0], false);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ResourceStrings.ReadStoredString(17858) + ex.Message, ex);
                            }
                        }
                        if (Activity.billCheckHandler != null)
                        {
                            try
                            {
                                Activity.billCheckHandler.Chnage_Bill_CtrlIsEdit(_task.context, Activity.BillName, ref Activity.M_CtrlList, Activity.M_DataTable.Rows[0]);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(ResourceStrings.ReadStoredString(19674) + ex.Message, ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        FunctionSet.MessgeError(_task.context, ex, "", ResourceStrings.ReadStoredString(13452), Activity.BillName ?? "", true);
                    }
                }
                else
                {
                    // Path for a failed load: shows the task's ErrorStr with the bill name, or an
                    // empty string when BillName is null.
                    FunctionSet.MessgeError(_task.context, null, _task.ErrorStr, ResourceStrings.ReadStoredString(13550), Activity.BillName ?? "", true);
                }
            }
        }

        //下拉选择对话框
        private sealed class ComboDialogState
        {
            /// <summary>
            /// Search box inside the dropdown dialog; its trimmed text is the filter.
            /// </summary>
            public EditText Dialog_Text;
            public ListView Dialog_ListView;
            public User_Dialog ShowList;
            public ClickContext ControlInfo;

            /// <summary>
            /// Hides the soft keyboard, then rebuilds the list from the control's full
            /// ComBox_Items. If the trimmed text is empty, every item is kept. Otherwise only items
            /// containing the text are kept, using case-sensitive String.Contains. For example, "
            /// North " keeps "North" and "Northeast" but not "South". Exceptions are swallowed.
            /// </summary>
            internal void FilterComboItems(object sender, EventArgs e)
            {
                try
                {
                    InputMethodManager InputManager = (InputMethodManager)ControlInfo.Activity.GetSystemService(ResourceStrings.ReadStoredString(4938));
                    InputManager.HideSoftInputFromWindow(Dialog_Text.WindowToken, HideSoftInputFlags.None);
                    InputManager.Dispose();
                    List<string> Items = new List<string>();
                    for (int i = 0; i < ControlInfo._Ctrl.ComBox_Items.Length; i++)
                    {
                        if (Dialog_Text.Text.Trim() != "")
                        {
                            if (ControlInfo._Ctrl.ComBox_Items[i].ToString().Contains(Dialog_Text.Text.Trim()))
                            {
                                Items.Add(ControlInfo._Ctrl.ComBox_Items[i].ToString());
                            }
                        }
                        else
                        {
                            Items.Add(ControlInfo._Ctrl.ComBox_Items[i].ToString());
                        }
                    }
                    List<ComBoxItemData> ItemDatas = new List<ComBoxItemData>();
                    for (int i = 0; i < Items.Count; i++)
                    {
                        // ItemText and TagString both hold the item text; SelectComboItem later
                        // matches on ItemText.
                        ComBoxItemData ItemData = new ComBoxItemData();
                        ItemData.ItemText = Items[i].ToString();
                        ItemData.TagString = Items[i].ToString();
                        ItemDatas.Add(ItemData);
                    }
                    ComboxItemAdapter ItemAdapter = new ComboxItemAdapter(ControlInfo.Activity, ItemDatas);
                    // Enlarges the adapter's default text size by the global System_TextSize
                    // offset.
                    ItemAdapter.Text_Size = ItemAdapter.Text_Size + CommonVariable.System_TextSize;
                    Dialog_ListView.Adapter = ItemAdapter;
                    // With no matches, the adapter is removed and a short toast is shown instead
                    // of an empty list.
                    if (Items.Count == 0)
                    {
                        Dialog_ListView.Adapter = null;
                        Toast.MakeText(ControlInfo.Activity, ResourceStrings.ReadStoredString(19750), ToastLength.Short).Show();
                    }
                }
                catch { }
            }

            /// <summary>
            /// The clicked position refers to the filtered list, so it is mapped back to the index
            /// of the first item in the full ComBox_Items with exact equal text. If no item
            /// matches, the index stays 0. Duplicate texts always map to their first occurrence.
            /// </summary>
            internal void SelectComboItem(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    int ItemIndex = 0;
                    ComBoxItemData SelectItem = ((ComboxItemAdapter)Dialog_ListView.Adapter)[e.Position];
                    for (int i = 0; i < ControlInfo._Ctrl.ComBox_Items.Length; i++)
                    {
                        if (ControlInfo._Ctrl.ComBox_Items[i].ToString() == SelectItem.ItemText)
                        {
                            ItemIndex = i;
                            break;
                        }
                    }
                    // New event args carry the full-list index in place of the filtered position,
                    // so ComBox_ItemSelected handles the click as if it came from the unfiltered
                    // list.
                    AdapterView.ItemClickEventArgs SelectArgs = new AdapterView.ItemClickEventArgs(e.Parent, e.View, ItemIndex, e.Id);
                    ControlInfo.Activity.ComBox_ItemSelected(sender, SelectArgs);
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(ControlInfo.Activity, ex, "", ResourceStrings.ReadStoredString(19770), ControlInfo.Activity.BillName, true);
                }
                // Outside the try block, so the dialog closes even when the selection failed and
                // an error was shown.
                ShowList.Dismiss();
            }
        }

        /// <summary>
        /// Pairs a control descriptor with the activity; both ComboDialogState and ClockRefresher
        /// reach the control's items and ShowText through it.
        /// </summary>
        private sealed class ClickContext
        {
            public CtrlMessage _Ctrl;
            public Bill_SN_Check_Activity Activity;
        }

        //日期控件清空及取当天
        private sealed partial class ClockRefresher
        {
            public EditText EditText1;
            public ClickContext ControlInfo;

            /// <summary>
            /// Clears the control's ShowText and copies it to the text box only when they differ,
            /// so no text-change handlers run when the box is already empty.
            /// </summary>
            internal void ClearText(object sender, EventArgs e)
            {
                ControlInfo._Ctrl.ShowText = "";
                if (EditText1.Text != ControlInfo._Ctrl.ShowText)
                {
                    EditText1.Text = ControlInfo._Ctrl.ShowText;
                }
            }

            internal void SetTodayText(object sender, EventArgs e)
            {
                // DateTime.Today carries no time of day, and it is formatted with a stored format
                // string before being written to ShowText and, if different, to the text box.
                ControlInfo._Ctrl.ShowText = DateTime.Today.ToString(ResourceStrings.ReadStoredString(6098));
                if (EditText1.Text != ControlInfo._Ctrl.ShowText)
                {
                    EditText1.Text = ControlInfo._Ctrl.ShowText;
                }
            }
        }
    }
}
