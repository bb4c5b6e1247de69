/*
 * Loads one bill for checking and fills the form, the detail grid and the picker dialogs. The
 * loading task fills a master table and a detail table, either from local SQLite tables or from
 * SQL Server, using query text that User_ChangeClass may rewrite. When the task finishes, Guid
 * columns are turned into strings and each detail row keeps its original quantity in Qty_Sql while
 * its counted quantity starts at zero. The rows are then shown in a grid or a list and can be
 * backed up to SQLite. The remaining handlers write date, time or list choices into _Ctrl.ShowText
 * and EditText1, and map a filtered dialog choice back to its index in the full item list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using Android.Graphics;
using Android.Views;
using Android.Views.InputMethods;
using System.Data;
using System.Data.Common;
using Android.Graphics.Drawables;
using FentaRix;

/// 2021年10月11日
/// <summary>
/// 验单引单
/// </summary>
namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Dowork fills M_DataTable and D_DataTable_Source, and ExcutEnd builds the screen from
        /// those same fields after checking s.ErrorStr. Both handlers are attached before s.Execute
        /// is called at the end.
        /// </summary>
        void Bill_Check_Activity_Task()
        {
            FentaRix.Generic_Int_Task s = LoadTask;
            s.Dowork += (e, i) =>
            {
                // In the PDA case both tables come from local SQLite copies. The detail filter on
                // D_M_ID_ColumnName formats M_Main_ID with the master ID column type, because both
                // columns hold the master ID.
                if (IsCheck_IsPDA == true)
                {
                    M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(s.context, ConnectionType.MySqlite,
                        "Select * From " + M_TableName_CE + " Where " + M_ID_ColumnName + " = " +
                        Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                    D_DataTable_Source = Global_Variables.FunctionSet.Sqlite_ExecuteFill(s.context, ConnectionType.MySqlite,
                        "Select * From " + D_TableName_CE + " Where " + D_M_ID_ColumnName + " = " +
                        Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                }
                else
                {
                    string Sql_Select_M = "";
                    // K is the customised master query. A null or empty result falls back to the
                    // raw Sql text stored in M_SqlRow.
                    string K = User_ChangeClass.Bill_Select_SqlStr(s.context, true, BillName, "",
                        M_SqlRow["Sql"].ToString().Trim(), "", true, null, ref Sql_Select_M, true);
                    if(K == null)
                    {
                        K = "";
                    }
                    if (K == "")
                    {
                        K = M_SqlRow["Sql"].ToString().Trim();
                    }
                    // The detail query is customised in the same way and receives M_Main_ID. A
                    // null or empty result falls back to the Sql text in D_SqlRow.
                    string K2 = User_ChangeClass.Bill_Select_SqlStr_D(s.context, true, BillName, "",
                        D_SqlRow["Sql"].ToString().Trim(), M_Main_ID);
                    if (K2 == null)
                    {
                        K2 = "";
                    }
                    if (K2 == "")
                    {
                        K2 = D_SqlRow["Sql"].ToString().Trim();
                    }
                    // The query is wrapped as the derived table t01 so the ID filter works
                    // whatever the inner query looks like. For example, K "Select * From Bill"
                    // with ID column "ID" becomes "Select * From (Select * From Bill) t01 Where ID
                    // = " followed by the formatted value.
                    M_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(s.context, null,
                            "Select * From (" + K + ") t01 Where " + M_ID_ColumnName + " = " +
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                    D_DataTable_Source = Global_Variables.FunctionSet.SqlServer_ExecuteFill(s.context, null,
                            "Select * From (" + K2 + ") t01 Where " + D_M_ID_ColumnName + " = " +
                            Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                }
            };
            s.ExcutEnd += (e, i) =>
            {
                // Work on the screen starts only when the task reported no error text. Otherwise
                // the else branch shows s.ErrorStr.
                if (s.ErrorStr == "")
                {
                    try
                    {
                        //设置主数据表中的Guid字段
                        if (!(string.IsNullOrWhiteSpace(M_GuidColumns) && string.IsNullOrWhiteSpace(D_GuidColumns)))
                        {
                            // The Guid conversion is skipped only when both column lists are
                            // blank. Each list is then handled on its own.
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                // The names are comma-separated and matched exactly as written,
                                // without trimming. Empty entries are kept and simply match no
                                // column.
                                string[] _GuidColumns = M_GuidColumns.Split(new string[] { "," },
                                    StringSplitOptions.None);
                                // Clone copies the schema without rows, because a DataColumn's
                                // DataType can only be changed while its table holds no data.
                                DataTable dt = this.M_DataTable.Clone();
                                bool IsCh = false;
                                foreach (string item in _GuidColumns)
                                {
                                    if (dt.Columns.Contains(item))
                                    {
                                        DataColumn Ct = dt.Columns[item];
                                        // Types are compared by their short name, ignoring case,
                                        // so only columns whose type is named Guid are switched to
                                        // string.
                                        if (Ct.DataType.Name.ToUpper() == typeof(Guid).Name.ToUpper())
                                        {
                                            IsCh = true;
                                            Ct.DataType = typeof(string);
                                        }
                                    }
                                }
                                // The table is rebuilt only if at least one column changed. Each
                                // old row's ItemArray is added to the string-typed clone, which
                                // then replaces M_DataTable.
                                if (IsCh == true)
                                {
                                    foreach (DataRow item in this.M_DataTable.Rows)
                                    {
                                        dt.Rows.Add(item.ItemArray);
                                    }
                                    this.M_DataTable = dt;
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                string[] _GuidColumns = D_GuidColumns.Split(new string[] { "," },
                                    StringSplitOptions.None);
                                // The detail table goes through the same clone-retype-copy steps
                                // as the master table, using D_GuidColumns.
                                DataTable dt = this.D_DataTable_Source.Clone();
                                bool IsCh = false;
                                foreach (string item in _GuidColumns)
                                {
                                    if (dt.Columns.Contains(item))
                                    {
                                        DataColumn Ct = dt.Columns[item];
                                        if (Ct.DataType.Name.ToUpper() == typeof(Guid).Name.ToUpper())
                                        {
                                            IsCh = true;
                                            Ct.DataType = typeof(string);
                                        }
                                    }
                                }
                                if (IsCh == true)
                                {
                                    foreach (DataRow item in this.D_DataTable_Source.Rows)
                                    {
                                        dt.Rows.Add(item.ItemArray);
                                    }
                                    this.D_DataTable_Source = dt;
                                }
                            }
                        }

                        // Both hooks receive the tables and control lists by ref and may replace
                        // them. Later steps therefore use whatever references come back. The next
                        // call reads M_DataTable.Rows[0], so an empty master result throws and
                        // lands in the outer catch.
                        User_ChangeClass.Set_Select_M_Table(s.context, IsCheck_IsPDA,
                        BillName, ref M_DataTable, ref D_DataTable_Source, ref M_CtrlList, ref D_CtrlList, true);
                        User_ChangeClass.Set_Select_D_Table(s.context, IsCheck_IsPDA,
                            BillName, ref M_DataTable, ref D_DataTable_Source, ref M_CtrlList, ref D_CtrlList, true, M_Main_ID);
                        //加载Ctrl数据
                        SetCtrlData(M_DataTable.Rows[0]);
                        // Helper columns are added only when missing, so a table that already has
                        // them does not raise a duplicate-column error.
                        if (!D_DataTable_Source.Columns.Contains("RowNum_Add9999"))
                        {
                            D_DataTable_Source.Columns.Add("RowNum_Add9999", typeof(int));
                        }
                        if (!D_DataTable_Source.Columns.Contains("Qty_Sql"))
                        {
                            D_DataTable_Source.Columns.Add("Qty_Sql", typeof(double));
                        }
                        if (!D_DataTable_Source.Columns.Contains(Global_Variables.CommonVariable.PDA_RowNum))
                        {
                            D_DataTable_Source.Columns.Add(Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                        }
                        // Each detail row moves its quantity into Qty_Sql, resets D_Qty_ColumnName
                        // to 0 as the counted amount, and gets its zero-based index in both
                        // row-number columns. For example, quantities 5, 2 and 7 give Qty_Sql 5,
                        // 2, 7, quantities 0, 0, 0 and row numbers 0, 1, 2.
                        for (int j = 0; j < D_DataTable_Source.Rows.Count; j++)
                        {
                            //设置ID
                            D_DataTable_Source.Rows[j]["Qty_Sql"] = D_DataTable_Source.Rows[j][D_Qty_ColumnName];
                            D_DataTable_Source.Rows[j][D_Qty_ColumnName] = 0;
                            D_DataTable_Source.Rows[j]["RowNum_Add9999"] = j;
                            D_DataTable_Source.Rows[j][Global_Variables.CommonVariable.PDA_RowNum] = j;
                        }
                        // D_DataTable gets the full schema, helper columns included, but no rows.
                        // D_DataTable_Source keeps every row of the bill.
                        D_DataTable = D_DataTable_Source.Clone();
                        // Is_DataGridView chooses the display. The grid path binds the empty table
                        // and the source table to two grids; the list path rebuilds the adapter.
                        if (Global_Variables.Is_DataGridView == true)
                        {
                            this.GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                            GridView1_Old.Set_SourceDataTable(D_DataTable_Source);
                        }
                        else
                        {
                            // The list is cleared first so a reload does not duplicate entries.
                            // Every source row is then wrapped as an unchecked item.
                            this.NewAdapter_Source.GoodsList.Clear();
                            this.GoodsListView_Source.Clear();
                            for (int j = 0; j < this.D_DataTable_Source.Rows.Count; j++)
                            {
                                GridViewType g = new GridViewType();
                                g.SourceRow = this.D_DataTable_Source.Rows[j];
                                g.CheckedValue = false;
                                this.NewAdapter_Source.AddItem(g);
                            }
                            NewAdapter_Source.NotifyDataSetChanged();
                        }
                        // Runs for both display modes once the source data is in place.
                        Update_UnCheckGridData();
                        //保存数据到 Sqlite
                        try
                        {
                            // The backup runs only when Temporary_Check_BackUp is set. It empties
                            // the master, detail and detail _SA tables, then saves master row 0
                            // and all detail rows. Any failure is ignored by the empty catch, so
                            // loading carries on.
                            if (Global_Variables.CommonVariable.Temporary_Check_BackUp == true)
                            {
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(s.context, ConnectionType.MySqlite
                                    , @"Delete from " + M_TableName_CE + @" ");
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(s.context, ConnectionType.MySqlite
                                    , @"Delete from " + D_TableName_CE + @" ");
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(s.context, ConnectionType.MySqlite
                                    , @"Delete from " + D_TableName_CE + @"_SA ");
                                //删除前
                                if (this.m_bill_check_activity != null)
                                {
                                    // The hook runs after the three tables are cleared and before
                                    // the new rows are saved.
                                    this.m_bill_check_activity.Bill_TemporaryDel_Last(s.context, BillName, false);
                                }
                                //保存
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save_M(s.context, M_TableName_CE, M_DataTable.Rows[0], M_Main_ID);
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_ALLSave(s.context, D_TableName_CE, this.D_DataTable_Source, "");
                            }
                        }
                        catch
                        {
                        }
                        // Each hook failure is rethrown with a message prefix. It then reaches the
                        // outer catch, which reports it through MessgeError with the bill name.
                        if (this.m_bill_check_activity != null)
                        {
                            try
                            {
                                this.m_bill_check_activity.Chnage_Bill_SelecAfter(s.context, this.BillName, ref M_CtrlList, ref D_CtrlList, M_DataTable.Rows[0], false);
                            }
                            catch (Exception ee_01)
                            {
                                throw new Exception("选择单据后重绘异常，原因：" + ee_01.Message, ee_01);
                            }
                        }
                        //验单时，t股Ctrl
                        if (this.m_bill_check_activity != null)
                        {
                            try
                            {
                                this.m_bill_check_activity.Chnage_Bill_CtrlIsEdit(s.context, this.BillName, ref M_CtrlList, M_DataTable.Rows[0]);
                            }
                            catch (Exception ee_01)
                            {
                                throw new Exception("选择单据后控件编辑状态重绘异常，原因：" + ee_01.Message, ee_01);
                            }
                        }
                    }
                    catch (Exception ee)
                    {
                        // Reports any failure in the steps above, including an empty master table
                        // and a hook exception, with the bill name attached.
                        Global_Variables.FunctionSet.MessgeError(this, ee
                            , "", "验单引单执行异常", "单据名称：" + BillName, true);
                    }
                }
                else
                {
                    // Used when the task set ErrorStr. BillName may be null here, so it is
                    // replaced by an empty string.
                    Global_Variables.FunctionSet.MessgeError(s.context, null, s.ErrorStr,
                        "计算错误", BillName ?? "", true);
                }
            };
            s.Execute();
        }

        /// <summary>
        /// 清空控件文本
        /// </summary>
        private void EditText1_Clear(object e, EventArgs i)
        {
            // ShowText is updated first. EditText1 is assigned only when it differs, so no
            // text-change is raised for an identical value.
            _Ctrl.ShowText = "";
            if (this.EditText1.Text != _Ctrl.ShowText)
            {
                this.EditText1.Text = _Ctrl.ShowText;
            }
        }

        /// <summary>
        /// 设置为今天
        /// </summary>
        private void EditText1_Today(object e, EventArgs i)
        {
            // Uses only the date part, formatted as a four-digit year with two-digit month and
            // day.
            _Ctrl.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
            if (this.EditText1.Text != _Ctrl.ShowText)
            {
                this.EditText1.Text = _Ctrl.ShowText;
            }
        }

        /// <summary>
        /// 设置为当前时间
        /// </summary>
        private void EditText1_Now(object e, EventArgs i)
        {
            // Hour and minute are padded to two digits by hand, giving the same result as "HH:mm".
            // For example, 9 and 5 give "09:05".
            _Ctrl.ShowText = (DateTime.Now.Hour < 10 ? "0" + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString()) +
                  ":" + (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString());
            if (this.EditText1.Text != _Ctrl.ShowText)
            {
                this.EditText1.Text = _Ctrl.ShowText;
            }
        }

        /// <summary>
        /// 从日期控件更新数据
        /// </summary>
        private void EditText1_DateTimePick(object sender, EventArgs e)
        {
            // The TagString check ignores case. A DateTime control gets the picked date plus the
            // current clock time, joined by a full-width space.
            if (_Ctrl.Ctrl_DataRow["TagString"].ToString().ToUpper() == "DateTime".ToUpper())
            {
                _Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd") + "　" +
                  DateTime.Now.ToString("HH:mm:ss");
                if (this.EditText1.Text != _Ctrl.ShowText)
                {
                    this.EditText1.Text = _Ctrl.ShowText;
                }
            }
            else
            {
                // Any other tag stores only the picked date, with no time.
                _Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                if (this.EditText1.Text != _Ctrl.ShowText)
                {
                    this.EditText1.Text = _Ctrl.ShowText;
                }
            }
        }

        /// <summary>
        /// 从时间控件更新数据
        /// </summary>
        private void EditText1_TimePick(object sender, EventArgs e)
        {
            // CurrentHour and CurrentMinute are converted to int only for the comparison, then
            // padded to two digits. For example, 7 and 3 give "07:03".
            _Ctrl.ShowText = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? "0" + NewTimePicker.CurrentHour.ToString() : NewTimePicker.CurrentHour.ToString())+
              ":" + (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? "0" + NewTimePicker.CurrentMinute.ToString() : NewTimePicker.CurrentMinute.ToString());
            if (this.EditText1.Text != _Ctrl.ShowText)
            {
                this.EditText1.Text = _Ctrl.ShowText;
            }
        }

        /// <summary>
        /// 对话框查询
        /// </summary>
        private void ComBoxMyItemsFindEventHandler(object ss, EventArgs ee)
        {
            try
            {
                // The soft keyboard is hidden before the result list is rebuilt so the list is not
                // covered.
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(this.Dialog_Text.WindowToken, 0);
                imm.Dispose();
                List<String> iii = new List<string>();
                // Blank search text lists every item. Otherwise an item is kept when it contains
                // the trimmed text, a case-sensitive match. For example, items Red, Blue and
                // Bright with "B" keep Blue and Bright.
                for (int j = 0; j < _Ctrl.ComBox_Items.Length; j++)
                {
                    if (this.Dialog_Text.Text.Trim() != "")
                    {
                        if (_Ctrl.ComBox_Items[j].ToString().Contains(this.Dialog_Text.Text.Trim()))
                        {
                            iii.Add(_Ctrl.ComBox_Items[j].ToString());
                        }
                    }
                    else
                    {
                        iii.Add(_Ctrl.ComBox_Items[j].ToString());
                    }
                }
                //获得数据列表
                List<FentaRix.ComBoxItemData> NewAdapter_Items = new List<FentaRix.ComBoxItemData>();
                for (int j = 0; j < iii.Count; j++)
                {
                    FentaRix.ComBoxItemData a = new FentaRix.ComBoxItemData();
                    a.ItemText = iii[j].ToString();
                    a.TagString = iii[j].ToString();
                    NewAdapter_Items.Add(a);
                }
                // The adapter's default text size is enlarged by the system text-size offset.
                FentaRix.ComboxItemAdapter NewComboxItemAdapter = new FentaRix.ComboxItemAdapter(this, NewAdapter_Items);
                NewComboxItemAdapter.Text_Size = NewComboxItemAdapter.Text_Size +
                    FentaRix.Global_Variables.CommonVariable.System_TextSize;
                this.Dialog_ListView.Adapter = NewComboxItemAdapter;
                // With no matches the adapter is removed and a toast is shown. Any exception in
                // this handler is silently ignored.
                if (iii.Count == 0)
                {
                    this.Dialog_ListView.Adapter = null;
                    Toast.MakeText(this, "没有找到任何匹配的记录！", ToastLength.Short).Show();
                }
            }
            catch
            {
            }
        }

        private void ComboxItemListView_ItemClick(object ss, Android.Widget.AdapterView.ItemClickEventArgs ee)
        {
            try
            {
                int k = 0;
                // ee.Position refers to the filtered dialog list, not to ComBox_Items.
                FentaRix.ComBoxItemData ComboxItemdataget = ((FentaRix.ComboxItemAdapter)this.Dialog_ListView.Adapter)[ee.Position];
                // The loop maps the clicked text back to its index in the full item list, and the
                // first equal item wins. For example, clicking Bright at filtered position 1 gives
                // k = 2 in Red, Blue, Bright. With no match, k stays 0.
                for (int j = 0; j < _Ctrl.ComBox_Items.Length; j++)
                {
                    if (_Ctrl.ComBox_Items[j].ToString() == ComboxItemdataget.ItemText)
                    {
                        k = j;
                        break;
                    }
                }
                // A new event argument carries the full-list index, so ComBox_ItemSelected sees
                // the position it expects.
                Android.Widget.AdapterView.ItemClickEventArgs aaaa =
                    new Android.Widget.AdapterView.ItemClickEventArgs(ee.Parent, ee.View, k, ee.Id);
                ComBox_ItemSelected(ss, aaaa);
            }
            catch(Exception ee_09)
            {
                Global_Variables.FunctionSet.MessgeError(this, ee_09, "", "DataGridView下拉框选择项改变异常", this.BillName, true);
            }
            // This runs after the try/catch, so the dialog closes even when the selection failed.
            ShowList.Dismiss();
        }
    }
}
