/*
 * Handles the goods-detail list of a bill screen. It closes the input popup and copies its text to
 * the edited control. It then either adds a goods row or finds the row for the current goods,
 * shows its quantity and highlights it, and finally moves the cursor to a configured control. It
 * also rebuilds the row/quantity/sum summary, inserts or refreshes rows with a highlight, and
 * reloads the master and detail tables of one bill. Rows are shown in one of two ways, chosen by
 * Global_Variables.Is_DataGridView: GridView1 with its multi-line adapter, or Goods_ListView with
 * NewAdapter. The reload runs through a Generic_Int_Task: the Event method fills M_DataTable and
 * D_DataTable, and the End method reads those tables and _task.ErrorStr to bind the list.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Android.Graphics;

using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// Runs when the popup edit loses focus. CurrCtrl is the control being edited and ShowList
        /// is the popup that supplies its text.
        /// </summary>
        private void MyEText_LostFocus(User_Dialog ShowList, CtrlMessage CurrCtrl, Context context)
        {
            // Clears the popup's selected index before the popup is dismissed.
            ShowList.ListItemSelectIndex = -1;
            Boolean isComBoxDataTable = false;

            // The popup counts as a pick list only when ComBoxDataTable exists and has at least
            // one row. A null or empty table falls back to the free-text InputEdit.
            if (CurrCtrl.ComBoxDataTable != null)
            {
                if (CurrCtrl.ComBoxDataTable.Rows.Count > 0)
                {
                    isComBoxDataTable = true;
                }
            }

            if (isComBoxDataTable)
            {
                if (ShowList.SelectText != null)
                {
                    // In pick-list mode the shown text comes from the selected item's text view.
                    // If nothing is set there, ShowText keeps its old value.
                    CurrCtrl.ShowText = ShowList.SelectText.Text;
                }
            }
            else
            {
                if (ShowList.InputEdit != null)
                {
                    // Without pick-list data, the typed text of InputEdit becomes the shown text.
                    CurrCtrl.ShowText = ShowList.InputEdit.Text;
                }
            }
            // Writes to the visible control only when its text differs from ShowText, so an
            // unchanged value is not assigned again.
            if (CurrCtrl.CtrlName.Text != CurrCtrl.ShowText)
            {
                CurrCtrl.CtrlName.Text = CurrCtrl.ShowText;
            }
            // The popup is dismissed only after its text has been read into CurrCtrl.
            ShowList.Dismiss();

            //明细回车
            if (Check_Barcode.Checked)
            {
                // When Check_Barcode is checked, the entered goods are added to the detail list at
                // once. The return skips the lookup below and the cursor move at the end.
                AddGoodsList(context);
                return;
            }

            //扫码
            try
            {
                // The lookup runs only when SelectRow is set. Any failure inside it is swallowed,
                // so the cursor move below still runs.
                if (SelectRow != null)
                {
                    try
                    {
                        if (TextView_Check_Number != null)
                        {
                            // FindGoodsList returns the existing detail row for the current goods,
                            // or null. With a row, its quantity is shown; without one, the count
                            // label shows "0".
                            DataRow drs = FindGoodsList();
                            if (drs != null)
                            {
                                // The raw quantity is formatted by DecmailToString, and a null
                                // result becomes an empty string.
                                TextView_Check_Number.Text = Global_Variables.FunctionSet.DecmailToString(drs[this.D_Qty_ColumnName].ToString()) ?? "";

                                try
                                {
                                    if (Global_Variables.Is_DataGridView)
                                    {
                                        // The row's position in D_DataTable is used directly as
                                        // the list position. This assumes the grid rows are in the
                                        // same order as the table rows.
                                        int xuanzhong_index = D_DataTable.Rows.IndexOf(drs);
                                        GridView1.DataGrid_ListView.SetSelection(xuanzhong_index);
                                        // The grid's own Highlight_List and the adapter's
                                        // Highlight_List are both reset to this one index.
                                        // NotifyDataSetInvalidated then redraws the rows so the
                                        // highlight shows.
                                        GridView1.Highlight_List.Clear();
                                        GridView1.Highlight_List.Add(xuanzhong_index);

                                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(xuanzhong_index);
                                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                    }
                                    else
                                    {
                                        int xuanzhong_index = D_DataTable.Rows.IndexOf(drs);
                                        // List mode does the same with Goods_ListView and
                                        // NewAdapter: scroll to the row, keep only this index
                                        // highlighted, and redraw.
                                        Goods_ListView.SetSelection(xuanzhong_index);
                                        NewAdapter.Highlight_List.Clear();
                                        NewAdapter.Highlight_List.Add(xuanzhong_index);
                                        NewAdapter.NotifyDataSetInvalidated();
                                    }
                                }
                                catch
                                {
                                }
                            }
                            else
                            {
                                // No matching row means none of these goods are in the list yet,
                                // so the count shows zero.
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
            // IsValue is passed by ref so Select_Bill_Interface can turn off the default cursor
            // move by setting it to false.
            bool IsValue = true;
            if (Select_Bill_Interface != null)
            {
                Select_Bill_Interface.GoToCurrsor(context, ref IsValue);
            }
            if (IsValue)
            {
                // The default-value setting "59" chooses where the cursor goes: "1" goes to the
                // goods-number control, "2" goes to the price control, and any other value moves
                // nothing.
                String Rkey = Global_Variables.FunctionSet.Get_DefValue("59"); ;
                if (Rkey == "1")
                {
                    GoToCurrsors(context, ref Ctrl_D_GoodsNumber);
                }
                else if (Rkey == "2")
                {
                    GoToCurrsors(context, ref Ctrl_D_Price);
                }
            }
        }

        /// <summary>
        /// 错误是触发音效和震动功能
        /// </summary>
        private void PlayError(Context context, String Error_String)
        {
            //播放错误音效
            Global_Variables.FunctionSet.Play_Error_Sound(context, "-1");
            //开始震动
            Global_Variables.FunctionSet.Start_Vibration(context);

            //出错啦
            Global_Variables.FunctionSet.MessgeError(context, null, Error_String, "", "", true);
        }

        /// <summary>
        /// Refreshes the summary label as "row count/quantity sum/sum of the configured columns".
        /// For example, with 3 rows, a quantity sum of "7" and a column sum of "120.5", the label
        /// reads "3/7/120.5".
        /// </summary>
        private void Goods_List_Count(Context context, bool IsClearGoodsCtrl = true)
        {
            // Any failure, such as a missing column, leaves the label and focus as they were.
            try
            {
                //明细统计
                String Qty = GoodsSumValue(D_Qty_ColumnName);
                // SumValueColumns in the master configuration row names the columns passed to
                // GoodsSumValue for the third figure.
                GoodsNumTextView.Text = D_DataTable.Rows.Count + "/" + Qty + "/" + GoodsSumValue(M_SqlRow["SumValueColumns"].ToString());
                // In fast-barcode mode the text clearing, the refocus and the keyboard step are
                // all skipped.
                if (Is_FastBarcode == false)
                {
                    // Callers can pass IsClearGoodsCtrl false to keep the detail input texts after
                    // the count is refreshed.
                    if (IsClearGoodsCtrl)
                    {
                        //清空文本
                        Clear_D_CtrlListText_UI();
                    }
                    //激活扫码文本框
                    EText_Barcode.RequestFocus();
                    // The soft keyboard is forced open only when the list holds exactly one row
                    // and the quantity sum text is exactly "+1".
                    if (D_DataTable.Rows.Count == 1)
                    {
                        if (Qty == "+1")
                        {
                            //激活输入法
                            ((InputMethodManager)GetSystemService("input_method")).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.NotAlways);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Puts AddRow into the visible list and highlights it. Old_Index is the row's earlier
        /// position, or -1 when there is none.
        /// </summary>
        private void HH_Add_Index(int Old_Index, DataRow AddRow)
        {
            // An outer catch swallows any failure, so a display error never stops the caller.
            try
            {
                // In grid mode the row goes back to Old_Index only while a row change is in
                // progress (IsChangeGoodsRowIng) and Old_Index is valid. Otherwise it is appended
                // at the end.
                if (Global_Variables.Is_DataGridView)
                {
                    if (Old_Index > -1 && IsChangeGoodsRowIng)
                    {
                        GridView1.Add_SourceDataTable_Row(D_DataTable, AddRow, false, Old_Index);
                    }
                    else
                    {
                        GridView1.Add_SourceDataTable_Row(D_DataTable, AddRow, false);
                    }

                    try
                    {
                        // Highlighting is skipped in fast-barcode mode. Only the row insert above
                        // still happens.
                        if (Is_FastBarcode == false)
                        {
                            int xuanzhong_index = -1;
                            // In grid mode the highlight goes to Old_Index whenever it is above
                            // -1, whether or not a row change is in progress.
                            if (Old_Index > -1)
                            {
                                xuanzhong_index = Old_Index;
                                GridView1.DataGrid_ListView.SetSelection(Old_Index);
                            }
                            else
                            {
                                // An appended row is the last table row. For example, after a
                                // fourth row is added, index 3 is selected and highlighted.
                                xuanzhong_index = D_DataTable.Rows.Count - 1;
                                GridView1.DataGrid_ListView.SetSelection(D_DataTable.Rows.Count - 1);
                            }
                            // The grid's Highlight_List and the adapter's Highlight_List are kept
                            // equal, each holding only the new index.
                            GridView1.Highlight_List.Clear();
                            GridView1.Highlight_List.Add(xuanzhong_index);

                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(xuanzhong_index);
                            ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                        }
                    }
                    catch
                    {
                    }

                }
                else
                {
                    //新列表累加
                    GridViewType mydata = new GridViewType();
                    // In list mode the data row is wrapped in a GridViewType item, starting
                    // unchecked, so NewAdapter can hold it.
                    mydata.SourceRow = AddRow;
                    mydata.CheckedValue = false;

                    // As in grid mode, the item goes back to Old_Index only during a row change.
                    // Otherwise it is appended.
                    if (Old_Index > -1 && IsChangeGoodsRowIng)
                    {
                        NewAdapter.AddItem(mydata, Old_Index);
                    }
                    else
                    {
                        NewAdapter.AddItem(mydata);
                    }

                    // The adapter is attached to Goods_ListView only if a different one is
                    // currently set.
                    if (Goods_ListView.Adapter != NewAdapter)
                    {
                        Goods_ListView.Adapter = NewAdapter;
                    }
                    // NotifyDataSetChanged makes the list pick up the new item count before the
                    // selection is set below.
                    NewAdapter.NotifyDataSetChanged();

                    //设置选中时间
                    try
                    {
                        if (Is_FastBarcode == false)
                        {
                            // List mode highlights Old_Index only when a row change is in
                            // progress. Otherwise it highlights the last table row, which is the
                            // appended item.
                            if (Old_Index > -1 && IsChangeGoodsRowIng)
                            {
                                Goods_ListView.SetSelection(Old_Index);
                                NewAdapter.Highlight_List.Clear();
                                NewAdapter.Highlight_List.Add(Old_Index);
                            }
                            else
                            {
                                Goods_ListView.SetSelection(D_DataTable.Rows.Count - 1);
                                NewAdapter.Highlight_List.Clear();
                                NewAdapter.Highlight_List.Add(D_DataTable.Rows.Count - 1);
                            }
                            // A second notification redraws the rows so the new highlight appears.
                            NewAdapter.NotifyDataSetInvalidated();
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

        /// <summary>
        /// List-mode refresh after UpdateRow has been edited in place. The adapter is re-attached
        /// and notified every time, then the row is highlighted.
        /// </summary>
        private void Highlight_UpDate(DataRow UpdateRow)
        {
            //更新存储
            Goods_ListView.Adapter = NewAdapter;
            // The notify call is outside the try block, so a failure here reaches the caller.
            NewAdapter.NotifyDataSetChanged();

            //设置选中时间
            try
            {
                if (Is_FastBarcode == false)
                {
                    // The highlight index comes from UpdateRow's position in D_DataTable. If the
                    // row is not in that table, IndexOf returns -1.
                    int xuanzhong_index = D_DataTable.Rows.IndexOf(UpdateRow);
                    Goods_ListView.SetSelection(xuanzhong_index);
                    NewAdapter.Highlight_List.Clear();
                    NewAdapter.Highlight_List.Add(xuanzhong_index);
                    NewAdapter.NotifyDataSetInvalidated();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Grid-mode version of Highlight_UpDate. Every step, including the first notify, is inside
        /// try blocks.
        /// </summary>
        private void Highlight_UpDate_GridView(DataRow UpdateRow)
        {
            try
            {
                ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetChanged();

                //设置选中时间
                try
                {
                    // Fast-barcode mode only refreshes the data and leaves selection and highlight
                    // unchanged.
                    if (Is_FastBarcode == false)
                    {
                        int xuanzhong_index = D_DataTable.Rows.IndexOf(UpdateRow);
                        GridView1.DataGrid_ListView.SetSelection(xuanzhong_index);
                        // The grid's Highlight_List and its adapter's Highlight_List are both set
                        // to the single updated index.
                        GridView1.Highlight_List.Clear();
                        GridView1.Highlight_List.Add(xuanzhong_index);

                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(xuanzhong_index);
                        ((DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                    }
                }
                catch
                {
                }
            }
            catch
            {
            }
        }

        #region "检查双击"
        /// <summary>
        ///  重新查询主从表
        /// </summary>
        private void Select_DoubleGoods_Retry(User_ProgressBarDialog NewShowDialog)
        {
            // A retry runs the same add-and-reload path again, passing this activity and the
            // existing progress dialog.
            Select_DoubleGoods_Add(this, NewShowDialog);
        }

        /// <summary>
        ///  查询主从表
        /// </summary>
        private void MyTask_Select_DoubleGoods_Event(Generic_Int_Task _task)
        {
            //发起查询
            String myStr;
            // In PDA mode both tables are read from the local SQLite store (the _CE table names)
            // by the bill's master key. Otherwise they are read from SQL Server.
            if (IsCheck_IsPDA)
            {
                // The key is formatted for its column type by SetSqliteValue and added to the SQL
                // text. The detail query filters on D_M_ID_ColumnName with the same M_Main_ID.
                M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Service, "select * from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60);
                D_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.Service, "select * from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60);
            }
            else
            {
                String OutStr = "";
                // User_ChangeClass may build a source expression for the master table. A null or
                // empty result falls back to the plain table name from M_SqlRow.
                myStr = User_ChangeClass.Bill_Select_SqlStr(_task.context, false, BillName, "", M_SqlRow["TableName"].ToString().Trim(), "", true, null, ref OutStr, true);
                if (myStr == null)
                {
                    myStr = "";
                }
                if (myStr == "")
                {
                    myStr = M_SqlRow["TableName"].ToString().Trim();
                }
                String myStr2;
                // The detail source is built the same way and is given M_Main_ID. It falls back to
                // D_SqlRow's table name when empty.
                myStr2 = User_ChangeClass.Bill_Select_SqlStr_D(_task.context, false, BillName, "", D_SqlRow["TableName"].ToString().Trim(), M_Main_ID);
                if (myStr2 == null)
                {
                    myStr2 = "";
                }
                if (myStr2 == "")
                {
                    myStr2 = D_SqlRow["TableName"].ToString().Trim();
                }
                // The server queries use the same key formatting and the same master/detail key
                // columns as the PDA branch.
                M_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(_task.context, null, "select * from " + myStr + " where " + M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60);
                D_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(_task.context, null, "select * from " + myStr2 + " where " + D_M_ID_ColumnName + "=" + Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60);
            }
        }

        /// <summary>
        ///  查询主从表结束
        /// </summary>
        private void MyTask_Select_DoubleGoods_End(Generic_Int_Task _task)
        {
            //查询
            if (_task.ErrorStr == "")
            {
                // Everything below runs inside one try. Any exception ends the load and is shown
                // through MessgeError with the bill name.
                try
                {
                    //检查字段映射
                    {
                        //先处理Guid汉字声明映射
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            // M_GuidColumns and D_GuidColumns are "@"-separated column names. For
                            // example, "A@B" splits into "A" and "B"; empty parts from doubled
                            // separators stay and never match a column.
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                String[] Mylist = M_GuidColumns.Split(new String[] {
                                "@",
                            }, System.StringSplitOptions.None);
                                // A DataColumn's DataType cannot be changed once the table holds
                                // rows. So the schema is cloned without data, the matching Guid
                                // columns are retyped to String, and the rows are copied in.
                                DataTable dt_clone = M_DataTable.Clone();
                                Boolean IsR = false;
                                foreach (String column in Mylist)
                                {
                                    if (dt_clone.Columns.Contains(column))
                                    {
                                        DataColumn Mydc = dt_clone.Columns[column];
                                        // Only listed columns that exist and have type Guid are
                                        // retyped. Other names are ignored.
                                        if (Mydc.DataType.Name.ToUpper() == "GUID".ToUpper())
                                        {
                                            //映射
                                            IsR = true;
                                            Mydc.DataType = typeof(String);
                                        }
                                    }
                                }
                                // The table is replaced only when at least one column was retyped.
                                // Otherwise the original table is kept as it is.
                                if (IsR)
                                {
                                    foreach (DataRow addrow in M_DataTable.Rows)
                                    {
                                        dt_clone.Rows.Add(addrow.ItemArray);
                                    }

                                    M_DataTable = dt_clone;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                // The detail table goes through the same clone, retype and copy
                                // steps as the master table.
                                String[] Mylist = D_GuidColumns.Split(new String[] {
                                "@",
                            }, System.StringSplitOptions.None);
                                DataTable dt_clone = D_DataTable.Clone();
                                Boolean IsR = false;
                                foreach (String column in Mylist)
                                {
                                    if (dt_clone.Columns.Contains(column))
                                    {
                                        DataColumn Mydc = dt_clone.Columns[column];
                                        if (Mydc.DataType.Name.ToUpper() == "GUID".ToUpper())
                                        {
                                            //映射
                                            IsR = true;
                                            Mydc.DataType = typeof(String);
                                        }
                                    }
                                }
                                if (IsR)
                                {
                                    foreach (DataRow addrow in D_DataTable.Rows)
                                    {
                                        dt_clone.Rows.Add(addrow.ItemArray);
                                    }

                                    D_DataTable = dt_clone;
                                }
                            }
                        }

                    }

                    // Makes sure the integer PDA_RowNum column exists, because it is filled for
                    // every row below.
                    if (D_DataTable.Columns.Contains(Global_Variables.CommonVariable.PDA_RowNum) == false)
                    {
                        D_DataTable.Columns.Add(Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                    }

                    // Tables and control lists are passed by ref, so these calls may replace them.
                    // The master step runs before the detail step, which also receives M_Main_ID.
                    User_ChangeClass.Set_Select_M_Table(_task.context, IsCheck_IsPDA, BillName,
                        ref M_DataTable, ref D_DataTable,
                        ref M_CtrlList, ref D_CtrlList, false);
                    User_ChangeClass.Set_Select_D_Table(_task.context, IsCheck_IsPDA, BillName,
                        ref M_DataTable, ref D_DataTable,
                        ref M_CtrlList, ref D_CtrlList, false, M_Main_ID);

                    // Uses the first master row. If the query returned no master row, this throws
                    // and the outer catch shows the error.
                    Set_UnitCalculate(M_DataTable.Rows[0]);

                    if (Global_Variables.Is_DataGridView)
                    {
                        // Numbers the detail rows by position, so 3 rows get 0, 1 and 2. A failure
                        // on one row skips only that row.
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            try
                            {
                                D_DataTable.Rows[i][Global_Variables.CommonVariable.PDA_RowNum] = i;
                            }
                            catch
                            {
                            }
                        }

                        // The grid is then rebound to the whole numbered detail table.
                        GridView1.Set_SourceDataTable(D_DataTable, false);
                    }
                    else
                    {
                        // Both the adapter's items and GoodsListView are cleared before the
                        // rebuild, so reloading never duplicates rows.
                        NewAdapter.GoodsList.Clear();
                        GoodsListView.Clear();

                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            try
                            {
                                D_DataTable.Rows[i][Global_Variables.CommonVariable.PDA_RowNum] = i;
                            }
                            catch
                            {
                            }

                            // Each detail row is wrapped unchecked and added in table order, so
                            // list positions match table positions.
                            GridViewType mydata = new GridViewType();
                            mydata.SourceRow = D_DataTable.Rows[i];
                            mydata.CheckedValue = false;
                            NewAdapter.AddItem(mydata);
                        }

                        NewAdapter.NotifyDataSetChanged();
                    }

                    //设置修改状态
                    D_DataTable_old = D_DataTable.Copy();

                    //更新统计值
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + "/" + GoodsSumValue(D_Qty_ColumnName) + "/" + GoodsSumValue(M_SqlRow["SumValueColumns"].ToString());

                    //暂存
                    try
                    {
                        //暂存
                        if (Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            // With Temporary_Change_BackUp on, the temporary-storage and ChangeA
                            // flags are cleared first. The last temporary bill is then removed
                            // through the interface, if one is set.
                            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Service, "update " + D_TableName_CE + " set IsTemporaryStorage=0 where IsTemporaryStorage=1", false, 60, false);
                            Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Service, "update " + D_TableName_CE + " set ChangeA='' where ChangeA='1'", false, 60, false);
                            if (Select_Bill_Interface != null)
                            {
                                Select_Bill_Interface.Bill_TemporaryDel_Last(_task.context, BillName, false);
                            }

                            // The whole loaded detail table is then stored as the new temporary
                            // copy for this bill key. Failures in this backup step are ignored.
                            Global_Variables.FunctionSet.Temporary_Sqlite_Change_ALLSave(_task.context, D_TableName_CE, D_DataTable, M_Main_ID, IsCheck_IsPDA);
                        }
                    }
                    catch
                    {
                    }

                    if (Select_Bill_Interface != null)
                    {
                        //返回查询之后操作
                        try
                        {
                            // Lets the interface act on the loaded bill and its first master row.
                            // A failure is wrapped with the stage name and reaches the outer
                            // catch.
                            Select_Bill_Interface.Chnage_Bill_SelecAfter(_task.context, BillName, ref M_CtrlList, ref D_CtrlList, this.M_DataTable.Rows[0]);
                        }
                        catch (Exception ex)
                        {
                            throw new Exception("Chnage_Bill_SelecAfter阶段故障:\r\n" + ex.Message, ex);
                        }
                    }

                    if (Select_Bill_Interface != null)
                    {
                        //单据控件可编辑设置
                        try
                        {
                            // The interface then decides which master controls stay editable. A
                            // failure is wrapped with this stage name in the same way.
                            Select_Bill_Interface.Chnage_Bill_CtrlIsEdit(_task.context, BillName, ref M_CtrlList, this.M_DataTable.Rows[0]);
                        }
                        catch (Exception ex)
                        {
                            // The rethrown exception keeps the original as its inner exception, so
                            // MessgeError receives both the stage name and the cause.
                            throw new Exception("Chnage_Bill_CtrlIsEdit阶段故障:\r\n" + ex.Message, ex);
                        }
                    }
                }
                catch (Exception ex)
                {
                    //出错啦
                    Global_Variables.FunctionSet.MessgeError(_task.context, ex, "", "m_user_dialog_watingShow.dismiss()阶段故障", BillName ?? "", true);
                }
            }
            else
            {
                //出错啦
                Global_Variables.FunctionSet.MessgeError(_task.context, null, _task.ErrorStr, "m_user_dialog_watingShow.dismiss()阶段故障", BillName ?? "", true);
            }
        }
        #endregion
    }
}
